/*
 * Looks up one field value through the remote service, either synchronously or on a thread-pool
 * task. StartTask runs Task through a delegate's BeginInvoke. EndTask collects the value with
 * EndInvoke and raises StatusChanged, marshalled onto the UI thread when the handler's target is a
 * Control. Lookups fill Common's shared parameter document, so each one holds a lock on it while
 * building and sending.
 */
using System;
using System.Windows.Forms;

namespace ZalleVex
{
    public class ThreadGetFieldFrom
    {
        public delegate void StatusEventHandler(object result, object sender);
        public event StatusEventHandler StatusChanged;
        private Common m_Common = null;
        public ThreadGetFieldFrom(Common common)
        {
            m_Common = common;
        }
        //事件处理
        private void FireStatusChangedEvent(object result)
        {
            // Target of a multicast delegate is that of its last handler, so the Control test and
            // Invoke follow the last subscriber. Invoke blocks until every handler has run on that
            // control's thread.
            if (StatusChanged != null)
            {
                if (StatusChanged.Target is Control)
                {
                    Control target = StatusChanged.Target as Control;
                    target.Invoke(this.StatusChanged, result, this);
                }
                else
                {
                    StatusChanged(result, this);
                }
            }
        }
        //线程事件处理
        private delegate void TaskDelegate(ref object result, string tableName, string fieldName, string filter, string code);
        public void StartTask(ref object result, string tableName, string fieldName, string filter, string code)
        {
            TaskDelegate task = new TaskDelegate(Task);
            // The looked-up value is delivered by EndTask through StatusChanged once the pool
            // thread finishes.
            task.BeginInvoke(ref result, tableName, fieldName, filter, code, new AsyncCallback(EndTask), task);
        }
        private void Task(ref object result, string tableName, string fieldName, string filter, string code)
        {
            GetFieldFrom(ref result, tableName, fieldName, filter, code);
        }
        private void EndTask(IAsyncResult ar)
        {
            object result = null;
            TaskDelegate resultTask = (TaskDelegate)ar.AsyncState;
            resultTask.EndInvoke(ref result, ar);
            // The lock serializes event raising when several lookups complete together.
            lock (this)
            {
                FireStatusChangedEvent(result);
            }
        }
        private void GetFieldFrom(ref object result, string tableName, string fieldName, string filter, string code)
        {
            try
            {
                result = GetFieldFrom(tableName, fieldName, filter, code);
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        public object GetFieldFrom(string tableName, string fieldName, string filter, string code)
        {
            // The doc lock is held from ClearParam through the request, so no other thread can
            // clear or add parameters while this request is being built and sent.
            lock (m_Common.doc)
            {
                m_Common.ClearParam();
                m_Common.SetParam("TableName", tableName);
                m_Common.SetParam("FieldName", fieldName);
                m_Common.SetParam("Code", code);
                m_Common.SetParam("filter", filter);
                return m_Common.RequestServiceObj("GetFieldFrom", m_Common.doc);
            }
        }
    }
}

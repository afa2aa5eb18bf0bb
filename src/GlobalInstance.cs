/*
 * Runs remote field lookups on a background task and stores the returned value's text in the
 * shared Common's g_Authentication. The constructor creates one ThreadGetFieldFrom and subscribes
 * to its StatusChanged event. GetFieldFrom starts a lookup, and the status handler receives the
 * value when the task completes. Errors from construction, lookups and the handler are passed to
 * TrackError.
 */
using System;

namespace ZalleVex
{
    public class GlobalInstance
    {
        private ThreadGetFieldFrom m_GetFieldFrom = null;
        private Common m_Common = null;
        public GlobalInstance(Common common)
        {
            m_Common = common;
            try
            {
                m_GetFieldFrom = new ThreadGetFieldFrom(m_Common);
                m_GetFieldFrom.StatusChanged += new ThreadGetFieldFrom.StatusEventHandler(m_GetFieldFrom_StatusChanged);
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        public object GetFieldFrom(string tableName, string fieldName, string filter, string code)
        {
            try
            {
                object result = null;
                m_GetFieldFrom.StartTask(ref result, tableName, fieldName, filter, code);
                return result;
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
                return null;
            }
        }

        private void m_GetFieldFrom_StatusChanged(object result, object sender)
        {
            try
            {
                // This class is not a Control, so the handler runs directly on the pool thread
                // that finished the task. A null result makes ToString throw; that exception is
                // tracked and g_Authentication keeps its previous value.
                m_Common.g_Authentication = result.ToString();
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
        }
    }
}

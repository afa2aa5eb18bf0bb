using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace ZalleVex
{
    /// <summary>
    /// 图片列类.
    /// </summary>
    public class DataGridImageColumn : DataGridColumnStyle
    {
        /// <summary>
        /// 是否正在编辑.
        /// </summary>
        private Boolean isEditing;

        /// <summary>
        /// 图片框对象.
        /// </summary>
        private PictureBox m_pictureBox = new PictureBox();

        /// <summary>
        /// 资源管理对象.
        /// </summary>
        private ResourceManager rm = new ResourceManager(
                                  typeof(DictateResource));

        /// <summary>
        /// Draws a status icon for each row from a string column.
        /// </summary>
        Common m_Common = null;
        /// <summary>
        /// 构造方法.
        /// </summary>
        public DataGridImageColumn(Common common)
        {
            m_Common = common;
            try
            {
                m_pictureBox.Visible = false;
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Abort.
        /// </summary>
        /// <param name="rowNum">
        /// 行编号.
        /// </param>
        protected override void Abort(int rowNum)
        {
            try
            {
                isEditing = false;
                m_pictureBox.BackgroundImageChanged -=
                           new EventHandler(prictureBoxBackgroundImageChanged);
                Invalidate();
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Commit.
        /// </summary>
        /// <param name="dataSource">
        /// 数据源.
        /// </param>
        /// <param name="rowNum">
        /// 行编号.
        /// </param>
        /// <returns>
        /// true/false.
        /// </returns>
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            try
            {
                // Zero bounds take the picture box out of the cell. The method returns true
                // whether or not editing took place, and false only after a logged exception.
                m_pictureBox.Bounds = Rectangle.Empty;
                m_pictureBox.BackgroundImageChanged -=
                           new EventHandler(prictureBoxBackgroundImageChanged);
                if (!isEditing)
                {
                    return true;
                }
                //控件内容没改变则不重绘
                isEditing = false;
                Invalidate();
                return true;
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
            return false;
        }

        /// <summary>
        /// Edit（编辑）.
        /// </summary>
        /// <param name="source">
        /// 数据源.
        /// </param>
        /// <param name="rowNum">
        /// 行编号.
        /// </param>
        /// <param name="bounds">
        /// 鼠标点击处坐标.
        /// </param>
        /// <param name="readOnly">
        /// 只读.
        /// </param>
        /// <param name="instantText">
        /// 文本.
        /// </param>
        /// <param name="cellIsVisible">
        /// 单元格是否可见.
        /// </param>
        protected override void Edit(CurrencyManager source, int rowNum,
            Rectangle bounds, bool readOnly, string instantText,
            bool cellIsVisible)
        {
            try
            {
                object value = GetColumnValueAtRow(source, rowNum);
                // DBNull cells are left alone. Any other value must be a string, or the cast
                // throws and is logged.
                if (value != System.DBNull.Value)
                {
                    string state = (string)value;

                    if (cellIsVisible)
                    {
                        m_pictureBox.Visible = true;
                    }
                    else
                    {
                        m_pictureBox.Hide();
                    }
                    if (m_pictureBox.Visible)
                    {
                        // Repaints only the cell being edited.
                        DataGridTableStyle.DataGrid.Invalidate(bounds);
                    }
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// 获取控件适合单元格的大小.
        /// </summary>
        /// <param name="g">
        /// Graphics对象.
        /// </param>
        /// <param name="value">
        /// 显示的值.
        /// </param>
        /// <returns>
        /// 控件适合单元格的大小.
        /// </returns>
        protected override Size GetPreferredSize(Graphics g, object value)
        {
            try
            {
                // The width is fixed at 100. The height follows the picture box. At the PictureBox
                // default of 100x50, this returns 100x54.
                return new Size(100, m_pictureBox.Height + 4);
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
            return new Size(10, 10);
        }

        /// <summary>
        /// 获取最少高度.
        /// </summary>
        /// <returns>
        /// 高度.
        /// </returns>
        protected override int GetMinimumHeight()
        {
            try
            {
                // Fits the 15 px icon plus its 2 px downward offset, with 3 px to spare.
                return 20;
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
            return 10;
        }

        /// <summary>
        /// 获取最佳高度.
        /// </summary>
        /// <param name="g">
        /// Graphics对象.
        /// </param>
        /// <param name="value">
        /// 显示值.
        /// </param>
        /// <returns>
        /// 高度.
        /// </returns>
        protected override int GetPreferredHeight(Graphics g, object value)
        {
            try
            {
                return m_pictureBox.Height + 4;
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
            return 10;
        }

        /// <summary>
        /// Paint控件.
        /// </summary>
        /// <param name="g">
        /// Graphics对象.
        /// </param>
        /// <param name="bounds">
        /// 显示区域.
        /// </param>
        /// <param name="source">
        /// 数据列数据显示对象.
        /// </param>
        /// <param name="rowNum">
        /// 行编号.
        /// </param>
        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum)
        {
            try
            {
                Paint(g, bounds, source, rowNum, false);
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Paint控件.
        /// </summary>
        /// <param name="g">
        /// Graphics对象.
        /// </param>
        /// <param name="bounds">
        /// 显示区域.
        /// </param>
        /// <param name="source">
        /// 数据列数据显示对象.
        /// </param>
        /// <param name="rowNum">
        /// 行编号.
        /// </param>
        /// <param name="alignToRight">
        /// 对其方式.
        /// </param>
        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum, bool alignToRight)
        {
            try
            {
                // Cells painted through this overload get a red background and a blue foreground
                // brush.
                Paint(g, bounds, source, rowNum, Brushes.Red,
                    Brushes.Blue, alignToRight);
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Paint控件.
        /// </summary>
        /// <param name="g">
        /// Graphics对象.
        /// </param>
        /// <param name="bounds">
        /// 显示区域.
        /// </param>
        /// <param name="source">
        /// 数据列数据显示对象.
        /// </param>
        /// <param name="rowNum">
        /// 行编号.
        /// </param>
        /// <param name="backBrush">
        /// 背景画笔.
        /// </param>
        /// <param name="foreBrush">
        /// 前景画笔.
        /// </param>
        /// <param name="alignToRight">
        /// 对其方式.
        /// </param>
        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum, Brush backBrush,
            Brush foreBrush, bool alignToRight)
        {
            try
            {
                Image image = null;

                object value = GetColumnValueAtRow(source, rowNum);
                // DBNull cells get neither a background fill nor an icon.
                if (value != System.DBNull.Value)
                {
                    // "1" shows ready, "2" shows loading, and any other string, including an empty
                    // one, shows waiting. Each resource must be an Icon, or the cast throws.
                    string state = (string)value;

                    //根据不同状态显示不同图标
                    if (state == "1")
                    {
                        image = ((System.Drawing.Icon)(rm.GetObject("ready"))).ToBitmap();
                    }
                    else if (state == "2")
                    {
                        image = ((System.Drawing.Icon)(rm.GetObject("loading"))).ToBitmap();
                    }
                    else
                    {
                        image = ((System.Drawing.Icon)(rm.GetObject("waiting"))).ToBitmap();
                    }

                    // 获取当前区域
                    Rectangle real = bounds;

                    // 填充背景
                    g.FillRectangle(backBrush, real);

                    // 使图片下移2个像素
                    real.Offset(0, 2);
                    // The icon is always 15x15 at the cell's left edge, whatever the cell width.
                    // Rows shorter than 17 px clip it.
                    real.Width = 15;
                    real.Height = 15;

                    // 绘制图片
                    g.DrawImage(image, real);
                    image.Dispose();
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// 单元格编辑区域事件发生变化.
        /// </summary>
        /// <param name="sender">
        /// 事件源.
        /// </param>
        /// <param name="e">
        /// 事件对象.
        /// </param>
        private void prictureBoxBackgroundImageChanged(object sender,
            EventArgs e)
        {
            try
            {
                this.isEditing = true;
                // Tells the grid the cell changed, so that Commit sees isEditing set and repaints.
                base.ColumnStartedEditing(m_pictureBox);
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }
    }
}

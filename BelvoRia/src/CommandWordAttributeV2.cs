/*
 * Holds two small helpers for property-grid use: an attribute that attaches a command-word string
 * to any code element, and a drop-down date editor. The editor opens a date picker through the
 * Windows Forms editor service. It hands the result back in the same type it received, either a
 * string or a DateTime. Parse errors are reported through LocalMsgBox, and the old value is kept.
 */
using System;

namespace BelvoRia
{
    /// <summary>
    /// 命令代码机制
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class CommandWordAttribute:System.Attribute
    {
        /// <summary>
        /// Set once by the constructor and only read afterwards, through the virtual CommandWord.
        /// </summary>
        private string _commandword; 
        public CommandWordAttribute(string commandword)
        {
            _commandword = commandword;
        }
        public virtual string CommandWord
        {
            get { return _commandword; }
        }
    }

    /// <summary>   
    /// PropertyGridDateItem 的日期选择器。   
    /// </summary>   
    public class PropertyGridDateItem : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// One picker per editor instance is reused for every edit, so it keeps the last value
        /// shown.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dateControl = new System.Windows.Forms.DateTimePicker();
        public PropertyGridDateItem()
        {
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        /// <summary>   
        /// 在它里面压进控件并作相应编辑。
        /// </summary>   
        /// <param name="context">上下文对象</param>   
        /// <param name="provider">对象和控件之间的联系纽带</param>   
        /// <param name="value">属性的当前值</param>   
        /// <returns>返回属性的一个新值</returns>   
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
         System.IServiceProvider provider, object value)
        {
            try
            {
                System.Windows.Forms.Design.IWindowsFormsEditorService editorService =
          (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));


                if (editorService != null)
                {
            

                    // A string value is parsed by DateTime.Parse and written back in "yyyy-MM-dd
                    // HH:mm:ss" form, so the property keeps its string type.
                    if (value is System.String)
                    {
                        dateControl.Value = System.DateTime.Parse(value as System.String);
                        editorService.DropDownControl(dateControl);
                        return dateControl.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    // A DateTime value comes back as a DateTime, with no formatting applied.
                    if (value is System.DateTime)
                    {
                        dateControl.Value = (System.DateTime)value;
                        editorService.DropDownControl(dateControl);
                        return dateControl.Value;
                    }
                }
            }
            catch (Exception exp)
            {
                // This also catches a string that DateTime.Parse cannot read; the value shown
                // before the edit is returned unchanged.
                LocalMsgBox.ShowEx("MSG_TXT_DateError", exp.Message);
                return value;
            }
        
            // This is reached when there is no editor service or the value is neither a string nor
            // a DateTime, and the value is passed through untouched.
            return value;
        }
    }

}

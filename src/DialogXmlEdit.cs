using System;
using System.Windows.Forms;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Modal dialog to edit a state as XML text. OK and Cancel set the dialog result.
    /// </summary>
    public partial class DialogXmlEdit : Form, ISingleValueEdit
    {
        /// <summary>
        /// Creates the dialog with its title and the XML text to edit.
        /// </summary>
        public DialogXmlEdit(string title, string xml)
        {
            // Create GUI components.
            InitializeComponent();

            // Set title and text.
            Text = title;
            SetValue(xml);
        }

        /// <summary>
        /// Puts the cursor at the start of the text instead of selecting all of it.
        /// </summary>
        private void DialogXmlEdit_Shown(object sender, EventArgs e)
        {
            // Clear selection.
            TextBoxXml.Select(0, 0);
        }

        /// <summary>
        /// Sets the edited text; null clears it.
        /// </summary>
        public void SetValue(object val)
        {
            // Show the value as text.
            TextBoxXml.Text = (null == val) ? "" : val.ToString();
        }

        /// <summary>
        /// Returns the edited text.
        /// </summary>
        public string GetValue()
        {
            return TextBoxXml.Text;
        }
    }
}

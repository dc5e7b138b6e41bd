/*
 * Saves the text of TextBox controls and the values of NumericUpDown controls to a SOAP-serialized
 * NameValueCollection file in the user's application data folder, and restores them when the next
 * instance is created. Only controls placed directly on the tab pages of the form's top-level
 * TabControls are covered. The constructor hooks the form's Closing event and loads at once, so
 * values are restored at construction and written on close. SaveControlValues updates the same
 * collection that loading filled, so entries for controls no longer present stay in the file.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using System.ComponentModel;

namespace Sd560v2Config
{
    /// <summary>
    /// Capable of saving/retrieving the form field values to do so 
    /// across application instantiations.
    /// </summary>
    public class StatePersistence
    {
        private NameValueCollection formValues;
        private System.Windows.Forms.Form form;
        private string formStateFileName = string.Empty;
        private string formStateDirectory = string.Empty;
        /// <summary>
        /// The directory is created if absent so SaveFormState can open its file later. The file
        /// name is the form's Name plus .xml, so each form name gets its own state file.
        /// </summary>
        public StatePersistence(System.Windows.Forms.Form form)
        {
            this.form = form;
            this.form.Closing += new CancelEventHandler(form_Closing);
            formStateDirectory = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    ".renlarix");
            if (!Directory.Exists(formStateDirectory))
            {
                Directory.CreateDirectory(formStateDirectory);
            }
            formStateFileName = formStateDirectory + "\\" + form.Name + ".xml";
            // Restore form state if its associated state file is present
            LoadControlValues();    
        }
        /// <summary>
        /// Set values on the tab pages, implemented for: TextBox and NumericUpDown.
        /// </summary>
        public void LoadControlValues()
        {
            // This must run first because it sets formValues, which both this method and
            // SaveControlValues use; with no file, the collection starts empty and every lookup
            // returns null.
            RetrieveFormState();
            foreach (Control c in form.Controls)
            {
                if (c is TabControl)
                {
                    TabControl tc = (TabControl)c;
                    for (int i = 0; i < tc.TabPages.Count; i++)
                    {
                        foreach (Control control in tc.TabPages[i].Controls)
                        {
                            if (control is TextBox)
                            {
                                // The designer text is captured before being overwritten so it can
                                // serve as the fallback when nothing was saved.
                                string defaultText = control.Text;
                                TextBox t = control as TextBox;
                                // A missing key gives null, and assigning null to Text leaves it
                                // empty, which is why the empty-string check below also covers
                                // unsaved controls.
                                t.Text = formValues.Get(t.Name);
                                // ServerPCPath ignores any saved value and always shows the
                                // process's current working directory.
                                if (t.Name == "ServerPCPath")
                                {
                                    t.Text = Directory.GetCurrentDirectory();
                                }
                                else
                                {
                                    if (t.Text == "")
                                    {
                                        // An empty EthARPFilePath falls back to the state
                                        // directory instead of the designer text.
                                        if (t.Name == "EthARPFilePath")
                                        {
                                            t.Text = formStateDirectory;
                                        }
                                        else
                                        {
                                            t.Text = defaultText;
                                        }
                                    }
                                }
                            }
                            if (control is NumericUpDown)
                            {
                                NumericUpDown nud = control as NumericUpDown;
                                // Convert.ToInt32 returns 0 for null, so a missing key and a saved
                                // zero are treated alike. For example, with no file DJLowFrequency
                                // becomes 12 and DJHighFrequency 25, while other controls keep
                                // their designer value; a saved "40" sets Value to 40.
                                if (Convert.ToInt32(formValues.Get(nud.Name)) == 0)
                                {
                                    if (nud.Name == "DJLowFrequency")
                                        nud.Value = 12;
                                    else if (nud.Name == "DJHighFrequency")
                                        nud.Value = 25;
                                }
                                else
                                    nud.Value = Convert.ToInt32(formValues.Get(nud.Name));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Page through the tab pages of the form, persisting values
        /// in a local XML file.
        /// Implemented for TextBox and NumericUpDown.
        /// </summary>
        public void SaveControlValues()
        {
            foreach (Control c in form.Controls)
            {
                if (c is TabControl)
                {
                    // Cast the control to a TabControl
                    TabControl tc = (TabControl)c;
                    // Page through each tabpage
                    for (int i = 0; i < tc.TabPages.Count; i++)
                    {
                        foreach (Control control in tc.TabPages[i].Controls)
                        {
                            if (control is TextBox)
                            {
                                TextBox t = control as TextBox;
                                // Set replaces any earlier value under the same name, so each
                                // control keeps exactly one entry.
                                formValues.Set(t.Name, t.Text);
                            }
                            if (control is NumericUpDown)
                            {
                                NumericUpDown t = control as NumericUpDown;
                                // The decimal is stored as its string form, which loading converts
                                // back with Convert.ToInt32.
                                formValues.Set(t.Name, t.Value.ToString());
                            }
                        }
                    }
                }
            }
            // Ok, everything is written to the NameValueCollection object
            // now write it to the file
            SaveFormState();
        }

        private void RetrieveFormState()
        {
            if (File.Exists(formStateFileName))
            {
                using (Stream ioStream =
                new FileStream(formStateFileName,
                FileMode.Open,
                FileAccess.Read))
                {
                    SoapFormatter soapFormatter = new SoapFormatter();
                    // The file is expected to hold a NameValueCollection as written by
                    // SaveFormState; a file of another kind makes the cast throw, and that
                    // exception reaches the constructor.
                    formValues = (NameValueCollection)soapFormatter.Deserialize(ioStream);
                }
            }
            else
            {
                formValues = new NameValueCollection();
            }
        }

        private void SaveFormState()
        {
            // FileMode.Create truncates any existing file, so each save replaces the whole
            // previous state.
            using (Stream ioStream =
                new FileStream(formStateFileName,
                FileMode.Create,
                FileAccess.Write))
            {
                SoapFormatter soapFormatter = new SoapFormatter();
                soapFormatter.Serialize(ioStream, formValues);
                // Disposing the writer also closes ioStream before the outer using block ends.
                using (StreamWriter sw = new StreamWriter(ioStream))
                {
                    sw.Flush();
                }
            }
        }

        /// <summary>
        /// Event raised when the form is closing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void form_Closing(object sender, CancelEventArgs e)
        {
            // Saving during Closing reads the controls while they still exist; because the
            // constructor hooks this handler, every close of the form writes its state.
            SaveControlValues();
        }
    }
}

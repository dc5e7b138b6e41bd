/*
 * Asks for a number from 0 to 15 in a modal dialog and returns it, or -1 on cancel. The private
 * constructor builds the controls by hand, and ShowBox creates, shows and disposes one instance
 * per call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sd560v2Config
{
    /// <summary>
    /// Asks the port number on which to start the USB server.
    /// </summary>
    public class CustomMessageBox : Form
    {
        /// <summary>
        /// ShowBox reads this after ShowDialog returns, while the box is still undisposed.
        /// </summary>
        private NumericUpDown PortNumber;

        private CustomMessageBox()
        {
            Label message = new Label();
            Button ok = new Button();
            Button cancel = new Button();
            PortNumber = new NumericUpDown();
            message.Text = "No server is running. Start the server on port number:";
            message.Location = new Point(12, 12);
            message.Size = new Size(300, 20);
            PortNumber.Location = new Point(12, 40);
            // Minimum stays at the default 0, so the range is 0 to 15.
            PortNumber.Maximum = 15;
            ok.Text = "OK";
            ok.Location = new Point(156, 72);
            ok.DialogResult = DialogResult.OK;
            cancel.Text = "Cancel";
            cancel.Location = new Point(237, 72);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { message, PortNumber, ok, cancel });
            // Enter and Esc press these buttons, whose DialogResult closes the form.
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(324, 107);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            Text = "Sd560v2Config";
        }

        /**************************************************************************
        FUNCTION NAME : ShowBox
        DESCRIPTION   : Asks the port number on which to start the server
        INPUT PARAMETERS : NONE
        RETURN VALUE     : the port number, or -1 when cancelled
        **************************************************************************/
        public static int ShowBox()
        {
            using (CustomMessageBox box = new CustomMessageBox())
            {
                if (box.ShowDialog() == DialogResult.OK)
                {
                    // DecimalPlaces stays 0, so the cast is exact: 7 gives 7.
                    return (int)box.PortNumber.Value;
                }
                // Cancel, Esc or the close box all land here.
                return -1;
            }
        }
    }
}

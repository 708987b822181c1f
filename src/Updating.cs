using System.Drawing;
using System.Windows.Forms;

namespace XwUpdater {
    internal class Updating : Form {
        public Updating() {
            Text = "Updating";
            ClientSize = new Size(240, 80);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = "Updating...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        //Main runs no message loop: process the messages so that the window shows and paints.
        public new void Update() {
            base.Update();
            Application.DoEvents();
        }
    }
}

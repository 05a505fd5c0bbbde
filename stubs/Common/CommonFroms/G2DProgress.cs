// Stand-in for the CommonFroms control library (outside code): a task run on a worker thread behind a modal progress dialog.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CommonFroms.G2D
{
    public abstract class IProgress
    {
        private string title = "", text = "";
        private int minimum, maximum, value;
        private bool isDone;

        public virtual string Title { get { return title; } set { title = value; } }
        public virtual string Text { get { return text; } set { text = value; } }
        public virtual int Minimum { get { return minimum; } set { minimum = value; } }
        public virtual int Maximum { get { return maximum; } set { maximum = value; } }
        public virtual int Value { get { return value; } set { this.value = value; } }
        public virtual bool IsDone { get { return isDone; } set { isDone = value; } }

        public abstract void Run();

        public virtual void Done()
        {
        }
    }

    public class G2DProgressDialog : Form
    {
        private readonly IProgress task;
        private readonly Label label = new Label();
        private readonly ProgressBar bar = new ProgressBar();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private volatile bool finished;
        private Exception error;

        public G2DProgressDialog(IProgress task)
        {
            this.task = task;
            ClientSize = new Size(420, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            label.SetBounds(10, 8, 400, 20);
            bar.SetBounds(10, 34, 400, 22);
            bar.Maximum = 1000;
            Controls.Add(label);
            Controls.Add(bar);
            timer.Interval = 100;
            timer.Tick += OnTick;
            Shown += delegate
            {
                timer.Start();
                Thread worker = new Thread(Work);
                worker.IsBackground = true;
                worker.Start();
            };
        }

        private void Work()
        {
            try
            {
                task.Run();
            }
            catch (Exception e)
            {
                error = e;
            }
            finished = true;
        }

        private void OnTick(object sender, EventArgs e)
        {
            Text = task.Title;
            label.Text = task.Text;
            long min = task.Minimum, max = task.Maximum;
            long v = Math.Max(min, Math.Min(max, task.Value));
            bar.Value = max > min ? (int)(1000 * (v - min) / (max - min)) : 0;
            if (finished)
            {
                timer.Stop();
                if (error != null)
                {
                    MessageBox.Show(this, error.Message);
                }
                task.Done();
                DialogResult = DialogResult.OK;
            }
        }
    }
}

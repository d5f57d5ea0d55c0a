/*
 * Runs Program.Main on its own STA thread through reflection and polls for its forms. The tests
 * share GlobalSettings.MainWindow, a named mutex and the process environment, so they run one at a
 * time.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Downloader.Tests
{
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Releases the mutex that Main keeps, so the next start in this process is a first one.
        /// </summary>
        public void Dispose()
        {
            // Main keeps the mutex in the private static instanceMutex field, read here through
            // reflection.
            Mutex instance = (Mutex)typeof(Program).GetField("instanceMutex", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (instance != null)
            {
                instance.Dispose();
            }
        }

        static Thread StartMain()
        {
            // Clearing this makes WaitForForm wait for the window of this run, not one left by an
            // earlier test.
            GlobalSettings.MainWindow = null;
            Thread thread = new Thread(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Waits, while Main runs, for the form that find gives to have its window.
        /// </summary>
        static Form WaitForForm(Thread thread, Func<Form> find)
        {
            Form form = null;
            // Polls at most 200 times at 100 ms, about 20 seconds. It stops early once the form
            // has a handle, which Invoke needs, or once Main's thread has ended, leaving null if
            // no form appeared.
            for (int i = 0; i < 200 && thread.IsAlive && (form == null || !form.IsHandleCreated); i++)
            {
                Thread.Sleep(100);
                form = find();
            }
            return form;
        }

        [Fact]
        public void MainShowsTheMainWindowAndReturnsWhenItCloses()
        {
            Thread thread = StartMain();
            Form window = WaitForForm(thread, () => GlobalSettings.MainWindow as Form);
            Assert.NotNull(window);
            Assert.Equal("Downloader", window.Text);
            window.Invoke(new Action(window.Close));
            // Joining within 10 seconds shows Main returned after its window closed.
            Assert.True(thread.Join(10000));
        }

        [Theory]
        [InlineData(DialogResult.Yes, false)]
        [InlineData(DialogResult.No, true)]
        public void SecondStartEndsWhenTheUserAgreesToTerminate(DialogResult answer, bool showsMainWindow)
        {
            // Holding this named mutex makes Main find an instance already running, so it shows
            // its prompt first.
            using (Mutex running = new Mutex(false, "Downloader_{9C66F55D-9516-444c-B282-53B921789681}"))
            {
                Thread thread = StartMain();
                Form prompt = WaitForForm(thread, () => Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
                Assert.NotNull(prompt);
                // Setting DialogResult closes the modal prompt with that answer.
                prompt.Invoke(new Action(() => prompt.DialogResult = answer));
                Form window = WaitForForm(thread, () => GlobalSettings.MainWindow as Form);
                // With Yes, Main ends before creating MainForm, so the wait returns null. With No,
                // it goes on to show the main window.
                Assert.Equal(showsMainWindow, window != null);
                if (window != null)
                {
                    window.Invoke(new Action(window.Close));
                }
                Assert.True(thread.Join(10000));
            }
        }
    }
}

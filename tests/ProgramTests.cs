using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Downloader;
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
            Mutex instance = (Mutex)typeof(Program).GetField("instanceMutex", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (instance != null)
            {
                instance.Dispose();
            }
        }

        [Fact]
        public void MainShowsTheMainWindowAndReturnsWhenItCloses()
        {
            GlobalSettings.MainWindow = null;
            Thread thread = new Thread(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Form window = null;
            for (int i = 0; i < 200 && (window == null || !window.IsHandleCreated); i++)
            {
                Thread.Sleep(100);
                window = GlobalSettings.MainWindow as Form;
            }
            Assert.NotNull(window);
            Assert.Equal("Downloader", window.Text);
            window.Invoke(new Action(window.Close));
            Assert.True(thread.Join(10000));
        }

        [Theory]
        [InlineData(DialogResult.Yes, false)]
        [InlineData(DialogResult.No, true)]
        public void SecondStartEndsWhenTheUserAgreesToTerminate(DialogResult answer, bool showsMainWindow)
        {
            GlobalSettings.MainWindow = null;
            using (Mutex running = new Mutex(false, "Downloader_{9C66F55D-9516-444c-B282-53B921789681}"))
            {
                Thread thread = new Thread(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                Form prompt = null;
                for (int i = 0; i < 200 && (prompt == null || !prompt.IsHandleCreated); i++)
                {
                    Thread.Sleep(100);
                    prompt = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                }
                Assert.NotNull(prompt);
                prompt.Invoke(new Action(() => prompt.DialogResult = answer));
                Form window = null;
                for (int i = 0; i < 50 && thread.IsAlive && (window == null || !window.IsHandleCreated); i++)
                {
                    Thread.Sleep(100);
                    window = GlobalSettings.MainWindow as Form;
                }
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

using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Downloader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Downloader.Tests
{
    public class ProgramTests
    {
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
    }
}

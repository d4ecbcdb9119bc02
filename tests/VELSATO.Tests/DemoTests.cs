using System.Reflection;
using System.Windows.Forms;
using EasyPrinterS3Demo;
using Xunit;

namespace VELSATO.Tests
{
    public class DemoTests
    {
        static T Field<T>(Form1 form, string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void TheWindowOpensWithThePrinterClosed()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal(ApplicationState.PRINTER_CLOSED, Field<ApplicationState>(form, "_State"));
                Assert.True(Field<Button>(form, "btnOpenPrinter").Enabled);
                Assert.False(Field<Button>(form, "btnClosePrinter").Enabled);
                Assert.StartsWith("EasyPrinterS3Demo v1.0.0.0", form.Text);
                form.Close();
            }
        }
    }
}

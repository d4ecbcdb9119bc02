/*
 * Checks that material type names and enum values map onto each other in both directions, that an
 * unknown name gives UNKNOWN_TYPE, and that a value with no name gives "Unknown".
 */
using VELSATO.Components;
using VELSATO.Printer;
using Xunit;

namespace VELSATO.Tests
{
    public class EasyPrinterTests
    {
        [Fact]
        public void MaterialTypeNamesAndValuesGoBothWays()
        {
            string[] names = EasyPrinter.GetTrwMaterialTypes();
            Assert.Contains("HIGH_QUALITY", names);
            foreach (string name in names)
            {
                Assert.Equal(name, EasyPrinter.GetTrwMaterialName(EasyPrinter.GetTrwMaterialType(name)));
            }
            Assert.Equal(TrwMaterialType.BLACK_TYPE_2, EasyPrinter.GetTrwMaterialType("BLACK_TYPE_2"));
            Assert.Equal(TrwMaterialType.UNKNOWN_TYPE, EasyPrinter.GetTrwMaterialType("no such material"));
            Assert.Equal("Unknown", EasyPrinter.GetTrwMaterialName((TrwMaterialType)'9'));
        }
    }
}

/*
 * Checks the Excel add-in's hex helpers against worked values; 419 is 1×256 + 10×16 + 3, so it is
 * written 1A3.
 */
extern alias ExcelAddIn;

using ExcelAddIn::BeldaTor;
using Xunit;

public class HelpTests
{
    [Fact]
    public void ConvertToHexWritesBase16MostSignificantFirst()
    {
        Assert.Equal("0", Help.f_convert_to_hex(0));
        Assert.Equal("F", Help.f_convert_to_hex(15));
        Assert.Equal("52", Help.f_convert_to_hex(82));
        Assert.Equal("1A3", Help.f_convert_to_hex(419));
    }

    [Fact]
    public void String2CodeShiftsEachCharAndPadsToTwoDigits()
    {
        // 'A' is 65, shifted by 17 it gives 82, which is 52 in hex.
        Assert.Equal("52", Help.f_string2code("A", 17));
        Assert.Equal("0A41", Help.f_string2code("\nA", 0));
    }
}

/*
 * Checks that EncryptionMethods round-trips text and handles input it did not produce, and that
 * CalculationMethods converts units and truncates decimal places.
 */
using System;
using TuningLibrary.BL.Methods;
using Xunit;

namespace TuningLibrary.BL.Tests
{
    public class MethodsTests
    {
        [Fact]
        public void EncryptedTextDecryptsBackAndForeignTextGivesEmpty()
        {
            // Non-ASCII letters are included so the round trip covers characters outside ASCII.
            string secret = "Device password 1234 äö";

            string encrypted = EncryptionMethods.EncryptString(secret);

            Assert.NotEqual(secret, encrypted);
            Assert.Equal(secret, EncryptionMethods.DecryptString(encrypted));
            // Text that is not Base64, and Base64 of bytes that were never encrypted, both come
            // back as an empty string rather than an exception.
            Assert.Equal("", EncryptionMethods.DecryptString("not the output"));
            Assert.Equal("", EncryptionMethods.DecryptString(Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 })));
        }

        [Fact]
        public void CalculationMethodsConvertUnits()
        {
            // One bar is 14.5038 psi, and ToBar undoes ToPSI, so 2 bar comes back as 2 to 9
            // places.
            Assert.Equal(14.5038, CalculationMethods.ToPSI(1), 6);
            Assert.Equal(2.0, CalculationMethods.ToBar(CalculationMethods.ToPSI(2)), 9);
            Assert.Equal(212.0, CalculationMethods.ToDegreesFerenheit(100), 9);
            Assert.Equal(-40.0, CalculationMethods.ToDegreesCelcius(-40), 9);
            Assert.Equal(62.1371, CalculationMethods.ToMph(100), 6);
            Assert.Equal(100.0, CalculationMethods.ToKmp(62.1371), 6);
            Assert.Equal(3.14, CalculationMethods.TruncateDecimalPlaces(3.14159, 2), 9);
            // Truncation drops digits toward zero, so -3.14159 gives -3.14 rather than -3.15, and
            // 3.99 with 0 places gives 3.
            Assert.Equal(-3.14, CalculationMethods.TruncateDecimalPlaces(-3.14159, 2), 9);
            Assert.Equal(3.0, CalculationMethods.TruncateDecimalPlaces(3.99, 0));
        }
    }
}

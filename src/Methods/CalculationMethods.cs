/*
 * Converts pressure, temperature and speed between metric and imperial units, each pair sharing
 * one factor so the two directions invert each other, and truncates doubles to a set number of
 * decimal places.
 */
using System;

namespace TuningLibrary.BL.Methods
{
    public static class CalculationMethods
    {
        public static double ToPSI(double barValue)
        {
            return barValue * 14.5038;
        }

        public static double ToBar(double psiValue)
        {
            return psiValue / 14.5038;
        }

        public static double ToDegreesFerenheit(double celciusValue)
        {
            return ((celciusValue * 9) / 5) + 32;
        }

        public static double ToDegreesCelcius(double ferenheitValue)
        {
            return ((ferenheitValue - 32) * 5) / 9;
        }

        public static double ToMph(double kmValue)
        {
            return kmValue * 0.621371;
        }

        public static double ToKmp(double mphValue)
        {
            return mphValue / 0.621371;
        }

        public static double TruncateDecimalPlaces(double val, int places)
        {
            #region If No Decimal Places Required, Truncate To Unit Value
            // Zero or negative places drop the whole fraction, toward zero.
            if (places <= 0)
            {
                return Math.Truncate(val);
            }
            #endregion

            // This truncates toward zero and does not round: 3.14159 with places 2 gives remainder
            // 14.159, whose fraction 0.159 scales back to 0.00159, leaving 3.14. Because % keeps
            // the sign, -3.14159 gives -3.14.
            double powerOfTen = Math.Pow(10, places);
            //Step 01: Convert given 'val' to integer + remainder
            double remainder = (val % 1) * powerOfTen;
            //Step 02: Rebuild given 'val' with required decimal places
            val = val - ((remainder % 1) / powerOfTen);
            //Step 03: Return rebuilt 'val'
            return val;
        }
    }
}

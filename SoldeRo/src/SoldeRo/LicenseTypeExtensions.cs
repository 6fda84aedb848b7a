/*
 * Turns LicenseType values into strings taken from StringResolver by index, and turns one string
 * back into a LicenseType. ToString and ToApiName each read their own set of indices, and
 * FromString compares against a third set, so the text FromString accepts need not match what
 * ToString returns. FromString ignores case under the current culture, and input that matches none
 * of its strings gives Unknown.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeRo
{
    [Guid("AD09997B-1855-3B6B-AEB5-613DC8474AE5")]
    public static class LicenseTypeExtensions
    {
        /// <summary>
        /// lt.ToString() on an instance calls Enum.ToString, because instance methods win over
        /// extension methods; this version runs only when called as
        /// LicenseTypeExtensions.ToString(lt).
        /// </summary>
        public static string ToString(this LicenseType lt)
        {
            string licenseType;

            switch (lt)
            {
                case LicenseType.Perpetual:
                    licenseType = StringResolver.GetString(295);
                    break;
                case LicenseType.Subscription:
                    licenseType = StringResolver.GetString(268);
                    break;
                case LicenseType.TimeLimited:
                    licenseType = StringResolver.GetString(369);
                    break;
                case LicenseType.Consumption:
                    licenseType = StringResolver.GetString(357);
                    break;
                // Covers Unknown and any integer cast to LicenseType outside the named members.
                default:
                    licenseType = StringResolver.GetString(361);
                    break;
            }

            return licenseType;
        }

        /// <summary>
        /// Not an extension method: call it as LicenseTypeExtensions.FromString(value). The checks
        /// run in order and the first match wins.
        /// </summary>
        public static LicenseType FromString(string value)
        {
            LicenseType lt = LicenseType.Unknown;

            if (String.Equals(value, StringResolver.GetString(328), StringComparison.CurrentCultureIgnoreCase))
            {
                lt = LicenseType.Perpetual;
            }
            else if (String.Equals(value, StringResolver.GetString(178), StringComparison.CurrentCultureIgnoreCase))
            {
                lt = LicenseType.Subscription;
            }
            else if (String.Equals(value, StringResolver.GetString(213), StringComparison.CurrentCultureIgnoreCase) ||
                     String.Equals(value, StringResolver.GetString(204), StringComparison.CurrentCultureIgnoreCase))
            {
                // Two different resolved strings both lead to TimeLimited, so either spelling is
                // accepted.
                lt = LicenseType.TimeLimited;
            }
            else if (String.Equals(value, StringResolver.GetString(49), StringComparison.CurrentCultureIgnoreCase))
            {
                lt = LicenseType.Consumption;
            }
            else
            {
                lt = LicenseType.Unknown;
            }

            return lt;
        }

        /// <summary>
        /// Gives a second name for each type, read from indices separate from ToString's; as there,
        /// the default branch handles Unknown and any unnamed value.
        /// </summary>
        internal static string ToApiName(this LicenseType lt)
        {
            string licenseType;

            switch (lt)
            {
                case LicenseType.Perpetual:
                    licenseType = StringResolver.GetString(11);
                    break;
                case LicenseType.Subscription:
                    licenseType = StringResolver.GetString(576);
                    break;
                case LicenseType.TimeLimited:
                    licenseType = StringResolver.GetString(1461);
                    break;
                case LicenseType.Consumption:
                    licenseType = StringResolver.GetString(1453);
                    break;
                default:
                    licenseType = StringResolver.GetString(1413);
                    break;
            }

            return licenseType;
        }
    }
}

/*
 * String codes for lottery template families. They are consts, so they can serve as switch labels.
 */
namespace SSC.Entity.System
{
    public class LotteryTemplateCode
    {
        public const string SSC = "SSC";
        /// <summary>
        /// The stored value is "11X5" and F3D's value is "3D", so comparisons must use the values,
        /// not the field names.
        /// </summary>
        public const string ELEVENTX5 = "11X5";
        public const string F3D = "3D";
        public const string GXKLSF = "GXKLSF";
        public const string HK6 = "HK6";
        public const string K3 = "K3";
        public const string KL8 = "KL8";
        public const string KLSF = "KLSF";
        public const string PK10 = "PK10";
        public const string PCEGG = "PCEGG";
    }
}

namespace App.Text
{
    /// <summary>
    /// Static text and number settings with no initializers here, so each holds null or 0 until
    /// assigned elsewhere.
    /// </summary>
    internal class SpyConstants
    {
        public static string ConfigText01;
        public static string ConfigText02;
        public static string ConfigText03;
        public static string ConfigText04;
        public static string ConfigText05;
        public static string ConfigText06;
        public static string ConfigText07;
        public static string ConfigText08;
        public static string ConfigText09;
        public static string ConfigText10;
        public static string ConfigText11;
        public static string ConfigText12;
        public static string ConfigText13;
        public static string ConfigText14;
        public static string ConfigText15;
        public static string ConfigText16;
        public static int ConfigNumber01;
        public static int ConfigNumber02;
    }
}

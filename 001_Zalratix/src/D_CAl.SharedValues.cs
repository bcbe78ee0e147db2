namespace Zalratix
{
    public partial class D_CAl
    {
       /// <summary>
       /// Static, so every form reads and writes one shared value.
       /// </summary>
       public static string ayyam_name; // Gün Adı

        public static int tatil;     //Tatil

        public static int monasebat;   // Özel Gün
    }
}

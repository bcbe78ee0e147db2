/*
 * Holds Persian display texts for occasions of the Hijri lunar year as public static string fields
 * of gh_cal. The instance constructor does nothing and the class keeps no per-instance state, so
 * callers read the texts through the class name without creating an object. Because the fields are
 * static and not readonly or const, any code can reassign one, and the new text is then seen
 * everywhere in the process.
 */
namespace Zalratix
{
    public class gh_cal
    {
        public gh_cal()
        {}

         /// <summary>
         /// Some texts end with the marker "-- تعطیل" and others do not. The class has no separate
         /// field or flag for that marker, so the string itself is the only place it is kept.
         /// </summary>
         public static string ayyam_name_11 = "آغاز سال جدید قمری";
        public static string ayyam_name_19 = "تاسوعای حسینی -- تعطیل";
        public static string ayyam_name_110 = "عاشورای حسینی -- تعطیل";
        /// <summary>
        /// The value keeps its leading space, so an equality test against a trimmed string, or
        /// against another field, fails unless the caller trims first.
        /// </summary>
        public static string ayyam_name_112 = " شهادت حضرت زین العابدین ع";
        public static string ayyam_name_118 = "تغییر قبله مسلمین از بیت المقدس به مکه";
        public static string ayyam_name_125 = "شهادت امام زین العابدین علیه السلام به روایتی";
        public static string ayyam_name_027 = "شهادت امام امام حسن مجتبی علیه السلام به روایتی";
        public static string ayyam_name_23 = "ولادت حضرت امام محمد باقر ع";
        public static string ayyam_name_27 = "ولادت حضرت امام موسی کاظم ع";
        public static string ayyam_name_220 = "اربعین حسینی -- تعطیل";
        public static string ayyam_name_228 = "رحلت حضرت رسول اکرم ص - شهادت حضرت امام حسن مجتبی ع -- تعطیل";
        /// <summary>
        /// ayyam_name_229 and ayyam_name_230 hold the same text, so a lookup by text alone cannot
        /// tell which of the two fields it came from.
        /// </summary>
        public static string ayyam_name_230 = "شهادت حضرت امام رضا ع - تعطیل";
        public static string ayyam_name_229 = "شهادت حضرت امام رضا ع - تعطیل";
        public static string ayyam_name_31 = "هجرت حضرت رسول ص از مکه به مدینه - مبداگاه شماری هجری قمری";
        public static string ayyam_name_38 = "شهادت حضرت امام حسن عسگری ع";
        public static string ayyam_name_312 = "میلاد حضرت رسول اکرم به روایت اهل سنت - آغاز هفته وحدت";
        public static string ayyam_name_317 = "میلاد حضرت رسول اکرم و روز اخلاق و مهرورزی -- میلاد امام جعفر صادق -- تعطیل";
        public static string ayyam_name_48 = "ولادت امام حسن عسکری علیه السلام";
        public static string ayyam_name_410 = "(وفات حضرت معصومه (س";
        public static string ayyam_name_55 = "ولادت حضرت زینب س - روز پرستار و بهورز";
        public static string ayyam_name_513 = "شهادت حضرت فاطمه زهرا (س) به روایتی";
        public static string ayyam_name_63 = "شهادت حضرت فاطمه زهرا س -- تعطیل";
        public static string ayyam_name_613 = "سالروز وفات حضرت ام البنین س -روز تکریم مادران و همسران شهدا";
        public static string ayyam_name_620 = "ولادت حضرت فاطمه زهرا(س)و روز زن - ولادت حضرت امام خمینی";
        /// <summary>
        /// ayyam_name_71 holds the same text as ayyam_name_23; each is a separate field, so editing
        /// one leaves the other unchanged.
        /// </summary>
        public static string ayyam_name_71 = "ولادت حضرت امام محمد باقر ع";
        public static string ayyam_name_73 = "شهادت حضرت امام علی النقی الهادی ع ";
        public static string ayyam_name_710 = "ولادت حضرت امام محمد تقی ع جواد الائمه ع";
        public static string ayyam_name_713 = "ولادت حضرت امام علی  علیه السلام - آغاز ایام اعتکاف -- تعطیل";
        public static string ayyam_name_715 = " وفات حضرت زینب س";
        public static string ayyam_name_725 = "شهادت حضرت امام موسی کاظم ع";
        public static string ayyam_name_727 = "مبعث رسول اکرم ص -- تعطیل";
        public static string ayyam_name_83 = "ولادت حضرت امام حسین ع و روز پاسدار";
        public static string ayyam_name_84 = "ولادت حضرت ابوالفضل العباس ع و روز جانباز";
        public static string ayyam_name_85 = "ولادت حضرت امام زین العابدین ع";
        public static string ayyam_name_811 = "ولادت حضرت علی اکبر ع و روز جوان";
        public static string ayyam_name_815 = "ولادت حضرت قائم عج روز جهانی مستضعفان -- تعطیل";
        public static string ayyam_name_910 = "وفات حضرت خدیجه س";
        public static string ayyam_name_915 = "ولادت حضرت امام حسن مجتبی علیه السلام و روز اکرام";
        /// <summary>
        /// ayyam_name_918, ayyam_name_920 and ayyam_name_922 share one text. Since they are
        /// separate fields, changing one leaves the other two as they were.
        /// </summary>
        public static string ayyam_name_918 = "شب قدر";
        public static string ayyam_name_919 = " ضربت خوردن حضرت علی ع ";
        public static string ayyam_name_921 = "شهادت حضرت علی علیه السلام -- تعطیل";
        public static string ayyam_name_920 = "شب قدر";
        public static string ayyam_name_922 = "شب قدر";
        public static string ayyam_name_101 = "عید سعید فطر -- تعطیل";
        /// <summary>
        /// A second text for the same occasion as ayyam_name_101, differing only by a leading
        /// phrase; both keep the same trailing marker.
        /// </summary>
        public static string ayyam_name_101_1 = "به مناسبت عید سعید فطر -- تعطیل";
        public static string ayyam_name_1025 = "شهادت امام جعفر صادق ع -- تعطیل";
        public static string ayyam_name_111 = " ولادت حضرت معصومه س - روز دختر";
        /// <summary>
        /// ayyam_name_1130 and ayyam_name_1129 hold identical text, so reading either gives the
        /// same string.
        /// </summary>
        public static string ayyam_name_1130 = "شهادت امام محمد تقی ع جواد الائمه";
        public static string ayyam_name_1111 = "ولادت حضرت امام رضا ع";
        public static string ayyam_name_1129 = "شهادت امام محمد تقی ع جواد الائمه";
        public static string ayyam_name_121 = "سالروز ازدواج حضرت علی ع و حضرت فاطمه س";
        public static string ayyam_name_127 = "شهادت امام محمد باقر ع";
        public static string ayyam_name_126 = "شهادت مظلومانه زائران خدا به دستور آمریکابه دست ماموران آل سعود";
        public static string ayyam_name_129 = "روز عرفه - روز نیایش";
        /// <summary>
        /// Like ayyam_name_1218, this text ends with a space that is part of the value and shows up
        /// in any length or equality check.
        /// </summary>
        public static string ayyam_name_1210 = "عید سعید قربان -- تعطیل ";
        public static string ayyam_name_1215 = "ولادت حضرت امام علی النقی الهادی ع";
        public static string ayyam_name_1218 = "عید سعید غدیر خم--تعطیل ";
        public static string ayyam_name_1224 = "روز مباهله پیامبر اسلام ص";
    }
}

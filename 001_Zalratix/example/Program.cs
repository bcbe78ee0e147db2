using System;
using Zalratix;

// Usage: example MONTH DAY. Reads the occasion of a lunar month and day the way the library names
// its fields, keeps it in D_CAl and prints the text, the holiday flag and the occasion flag.
var field = typeof(gh_cal).GetField("ayyam_name_" + int.Parse(args[0]) + int.Parse(args[1]));
D_CAl.ayyam_name = (string)field?.GetValue(null) ?? "";
D_CAl.tatil = D_CAl.ayyam_name.Contains("تعطیل") ? 1 : 0;
D_CAl.monasebat = D_CAl.ayyam_name != "" ? 1 : 0;
Console.WriteLine(D_CAl.ayyam_name);
Console.WriteLine("tatil: " + D_CAl.tatil);
Console.WriteLine("monasebat: " + D_CAl.monasebat);

using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;


namespace classes
{
    class select
    {

        public static DataSet show_ALL(String tb)//نمایش نام جدول و وضعیت
        {

            // tb is inserted verbatim, so it must be a table name.
            string SQLocom = "SELECT * FROM   " +tb+" ";
            return Connection.dset(SQLocom);
        }

        public static DataSet showfld(String tb,String fld,String val)//نمایش نام جدول و فیلد و رکورد
        {

            // Single quotes in val are doubled, and a null val becomes an empty literal. tb and
            // fld are inserted verbatim.
            string SQLocom = "SELECT * FROM   " + tb + " where " + fld + " = '" + (val ?? "").Replace("'", "''") + "'";
            return Connection.dset(SQLocom);
        }

       
        public static DataSet show_ALL_fld(String fld,String tb)//نمایش نام جدول و وضعیت
        {

            string SQLocom = "SELECT "+fld+" FROM   " + tb;
            return Connection.dset(SQLocom);
        }
    }
}

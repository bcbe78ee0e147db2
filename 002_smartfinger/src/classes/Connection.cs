/*
 * Opens SQL Server connections from settings kept in four text files in the working directory, and
 * runs commands through them. Connecttodb reads the settings, builds one of three connection
 * strings, puts a new connection in the shared static con and opens it. Every other method calls
 * it first, then either runs a non-query or fills a DataSet from a text query or a stored
 * procedure with up to five named string parameters. Each of those methods closes con in a finally
 * block. Errors while reading settings or opening the connection are shown in message boxes
 * instead of being thrown.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace classes
{
    class Connection
    {
        /// <summary>
        /// Shared by every method here; Connecttodb replaces it with a new SqlConnection whenever
        /// the server-name file is non-empty.
        /// </summary>
        internal static SqlConnection con;//کنترل برقراری ارتباط



        /// <summary>
        /// Keeps the last chosen connection string; if the mode read from file is not 0, 1 or 2,
        /// the previous value (initially empty) is reused.
        /// </summary>
        static internal string txtConnectionString = "";


        /// <summary>
        /// Returns true only when the connection ends up in the Open state; false when the
        /// server-name text is empty or opening fails.
        /// </summary>
        public static  bool Connecttodb()
        {
            bool Done = true;
            string txtServername = "";
            string txtDatabasename = "";
            string txtInstancename = "";
            // Defaults to 0, so if reading fails at the mode file, the local connection string is
            // chosen.
            int sconst=0;
                try
                {

                    // Relative paths resolve against the process working directory; file text is
                    // used exactly as read, without trimming.
                    string Server_File_Path = ".\\Server.Dll";
                    string smarthall_File_Path = ".\\SmartHall_DB.Dll";
                    string servername_File_Path = ".\\Smart_Servername.Dll";
                    string sconst_File_Path = ".\\Sconst.Dll";

                
              

                    // بازخوانی کردن و خواندن متن داخل فایل  
                    txtServername = System.IO.File.ReadAllText(Server_File_Path);
                    txtInstancename = System.IO.File.ReadAllText(servername_File_Path);
                    txtDatabasename = System.IO.File.ReadAllText(smarthall_File_Path);
                    // int.Parse throws on non-numeric text; the catch then leaves sconst at 0
                    // while the three names already read are kept.
                    sconst = int.Parse(System.IO.File.ReadAllText(sconst_File_Path));
                }
                catch(Exception e)
                {
                    // A failed read is reported but not rethrown, so the method continues with
                    // whatever values were read before the failure.
                    MessageBox.Show(".خطای زیر در سیستم رخ داده،پس از بررسی دوباره سعی کنید"+ "\n" + e.ToString(), "!توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);   
                }



                // The server-name file is the gate: if it was missing or empty, no connection is
                // built and con is left unchanged.
                if (txtServername != "")
                {
                    // Mode 0 uses the local machine (".") with the named instance. The catalog is
                    // "Talar" plus the database text, e.g. "12" gives "Talar12".
                    string localConnectionString = String.Format("Data Source=.\\{1};Initial Catalog=Talar{0};Persist Security Info=False;User ID=sa;password=DB_PASSWORD_PLACEHOLDER", txtDatabasename, txtInstancename);
                    // Mode 1 forces TCP/IP (DBMSSOCN) on port 1433 to server\instance.
                    string tcpConnectionString = String.Format("Data Source={1}\\{2},1433;Network Library=DBMSSOCN;Initial Catalog=Talar{0};user Id=sa;password=DB_PASSWORD_PLACEHOLDER", txtDatabasename, txtServername, txtInstancename);
                    // Mode 2 connects to server\instance using SQL Server login rather than
                    // Windows authentication.
                    string serverConnectionString = String.Format("Data Source={1}\\{2};Initial Catalog=Talar{0};Integrated Security=False;user Id=sa;password=DB_PASSWORD_PLACEHOLDER", txtDatabasename, txtServername, txtInstancename);
                    
                    if (sconst == 0)
                    {
                        txtConnectionString = localConnectionString;
                    }

                    if (sconst == 1)
                    {
                        txtConnectionString = tcpConnectionString;
                    }

                    if (sconst == 2)
                    {
                        txtConnectionString = serverConnectionString;
                    }



                    // The old connection object is not closed here; the reference is simply
                    // replaced.
                    con = new SqlConnection(txtConnectionString);
                    try
                    {
                           con.Open();
                    }
                    catch
                    {
                        // The message reports the connection's timeout setting in seconds; the
                        // exception itself is swallowed.
                        MessageBox.Show(" برقراری ارتباط با سرور در" + con.ConnectionTimeout.ToString() + "  ثانیه امکان پذیر نشد");
                    }

                    // Compares the state's name as text; any state other than Open yields false.
                    if (con.State.ToString() == "Open")
                    {
                        Done = true;


                    }
                    else
                        Done = false;

                }
                else
                    Done = false;
            return Done;
        }



        /// <summary>
        /// Runs a statement that returns no rows. The result of Connecttodb is not checked, and
        /// exceptions from execution propagate after the connection is closed.
        /// </summary>
        public static void EXecut(String comand)
        {
            Connecttodb();

            SqlCommand comsql = new SqlCommand(comand, con);
            try
            {
                comsql.ExecuteNonQuery();
            }
            finally
            {
                comsql.Dispose();
                con.Close();
            }
        }


        /// <summary>
        /// Fills one DataTable per result set returned by the query text and closes con afterwards,
        /// even when Fill throws.
        /// </summary>
        public static DataSet dset(String comand)
        {
            Connecttodb();
            SqlDataAdapter adapt;
            DataSet ds = new DataSet();
            adapt = new SqlDataAdapter(comand, con);
            try
            {
                adapt.Fill(ds);
            }
            finally
            {
                con.Close();
                adapt.Dispose();
            }
            ds.Dispose();
            return ds;
        }
        /// <summary>
        /// Same flow as dset, but the text is treated as a stored procedure name with no
        /// parameters.
        /// </summary>
        public static DataSet dset_sp(String comand)
        {
            Connecttodb();
            SqlCommand comsql = new SqlCommand(comand, con);
            // With StoredProcedure, the command text must be just the procedure name, not a full
            // EXEC statement.
            comsql.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter adapt;
            DataSet ds = new DataSet();
            adapt = new SqlDataAdapter(comsql);
            try
            {
                adapt.Fill(ds);
            }
            finally
            {
                con.Close();
                adapt.Dispose();
            }
            ds.Dispose();
            return ds;
        }
        public static DataSet dset_sp_1par(String comand, String par1, String val1)
        {
            Connecttodb();
            SqlCommand comsql = new SqlCommand(comand, con);
            comsql.CommandType = CommandType.StoredProcedure;

            // AddWithValue with a string value makes the parameter a Unicode string type, so SQL
            // Server converts it to the declared type.
            comsql.Parameters.AddWithValue(par1, val1);

            SqlDataAdapter adapt;
            DataSet ds = new DataSet();
            adapt = new SqlDataAdapter(comsql);
            try
            {
                adapt.Fill(ds);
            }
            finally
            {
                con.Close();
                adapt.Dispose();
            }
            ds.Dispose();
            return ds;
        }
        /// <summary>
        /// Two-parameter form; same flow as dset_sp_1par.
        /// </summary>
        public static DataSet dset_sp_2par(String comand, String par1, String val1, String par2, String val2)
        {
            Connecttodb();
            SqlCommand comsql = new SqlCommand(comand, con);
            comsql.CommandType = CommandType.StoredProcedure;

            comsql.Parameters.AddWithValue(par1, val1);
            comsql.Parameters.AddWithValue(par2, val2);

            SqlDataAdapter adapt;
            DataSet ds = new DataSet();
            adapt = new SqlDataAdapter(comsql);
            try
            {
                adapt.Fill(ds);
            }
            finally
            {
                con.Close();
                adapt.Dispose();
            }
            ds.Dispose();
            return ds;
        }
        /// <summary>
        /// Three-parameter form; same flow as dset_sp_1par.
        /// </summary>
        public static DataSet dset_sp_3par(String comand, String par1, String val1, String par2, String val2, String par3, String val3)
        {
            Connecttodb();
            SqlCommand comsql = new SqlCommand(comand, con);
            comsql.CommandType = CommandType.StoredProcedure;
            comsql.Parameters.AddWithValue(par1, val1);
            comsql.Parameters.AddWithValue(par2, val2);
            comsql.Parameters.AddWithValue(par3, val3);


            SqlDataAdapter adapt;
            DataSet ds = new DataSet();
            adapt = new SqlDataAdapter(comsql);
            try
            {
                adapt.Fill(ds);
            }
            finally
            {
                con.Close();
                adapt.Dispose();
            }
            ds.Dispose();
            return ds;
        }
        /// <summary>
        /// Four-parameter form; same flow as dset_sp_1par.
        /// </summary>
        public static DataSet dset_sp_4par(String comand, String par1, String val1, String par2, String val2, String par3, String val3, String par4, String val4)
        {
            Connecttodb();
            SqlCommand comsql = new SqlCommand(comand, con);
            comsql.CommandType = CommandType.StoredProcedure;
            comsql.Parameters.AddWithValue(par1, val1);
            comsql.Parameters.AddWithValue(par2, val2);
            comsql.Parameters.AddWithValue(par3, val3);
            comsql.Parameters.AddWithValue(par4, val4);




            SqlDataAdapter adapt;
            DataSet ds = new DataSet();
            adapt = new SqlDataAdapter(comsql);
            try
            {
                adapt.Fill(ds);
            }
            finally
            {
                con.Close();
                adapt.Dispose();
            }
            ds.Dispose();
            return ds;
        }
        /// <summary>
        /// Five-parameter form; same flow as dset_sp_1par.
        /// </summary>
        public static DataSet dset_sp_5par(String comand, String par1, String val1, String par2, String val2, String par3, String val3, String par4, String val4, String par5, String val5)
        {
            Connecttodb();
            SqlCommand comsql = new SqlCommand(comand, con);
            comsql.CommandType = CommandType.StoredProcedure;
            comsql.Parameters.AddWithValue(par1, val1);
            comsql.Parameters.AddWithValue(par2, val2);
            comsql.Parameters.AddWithValue(par3, val3);
            comsql.Parameters.AddWithValue(par4, val4);
            comsql.Parameters.AddWithValue(par5, val5);


            SqlDataAdapter adapt;
            DataSet ds = new DataSet();
            adapt = new SqlDataAdapter(comsql);
            try
            {
                adapt.Fill(ds);
            }
            finally
            {
                con.Close();
                adapt.Dispose();
            }
            ds.Dispose();
            return ds;
        }

    }
}

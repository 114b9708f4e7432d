/*
 * Runs all of its work in the constructor. It splits the third argument into a passage id and a
 * user id, posts the passage id as JSON to a local API, and reads the practise type name and id
 * from the reply's "data" object. The type name picks one of two child executables, which gets
 * these values as arguments. The constructor waits for the child to exit before building the form,
 * so the form appears only afterwards. Exceptions are not caught here.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace openexe
{
    public partial class Form1 : Form
    {
        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        /// <summary>
        /// Raw response body, parsed right after the request completes.
        /// </summary>
        public string result2;
        public string passageId;
        public string practiseType;
        public string practiseTypeId;
        public string path;
        public string document;
        public string sourceFile;
        public string uid;

        public Form1(string ar1, string ar2, string ar3)
        {
            path = ar1;
            document = ar2;
            sourceFile = ar1 + ar2;
            string pass = ar3;
            // Splitting "'12' '7'" on apostrophes and spaces, with empty entries dropped, gives
            // ["12","7"], so passageId is "12" and uid is "7". Fewer than two tokens throws
            // IndexOutOfRangeException.
            string[] arrList = pass.Split(new string[] { "'",  " " }, StringSplitOptions.RemoveEmptyEntries);
            passageId = arrList[0];
            uid = arrList[1];

            string url2 = string.Format("http://localhost/ESwiftProject/api/practiseTypeData");
             
            WebRequest request = WebRequest.Create(url2);
            request.Method = "POST";
            request.ContentType = "application/json";

            string requestData = "{\"passage_id\":\""+ passageId + "\"}";

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(requestData);
                streamWriter.Flush();
                streamWriter.Close();
                // GetResponse sends the request and waits for the reply, so it must come after the
                // request stream is closed.
                var httpResponse=(HttpWebResponse)request.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream())){
                result2 = streamReader.ReadToEnd();
                }
            }

            JObject json = JObject.Parse(result2);
            string userJson = (json["data"].ToString(Formatting.None));
            JObject  data = JObject.Parse(userJson);
            JToken qtype= data["name"];
            JToken qid = data["id"];
            // Serializing a string token adds JSON quotes, so SpeedPassage30 becomes
            // "SpeedPassage30". Splitting on quotes and spaces gives ["", "SpeedPassage30", ""],
            // and index 1 is the bare name. A name with a space keeps only its first word.
            string jsonFormatted = JsonConvert.SerializeObject(qtype);
            // The id stays in JSON form: a numeric 5 becomes 5, but a string id keeps its quotes.
            practiseTypeId = JsonConvert.SerializeObject(qid);
            string[] array= jsonFormatted.Split(new Char[] { '"',' ' });
            practiseType = array[1];

            Process p = new Process();
       if (practiseType == "SpeedPassage30" || practiseType == "SpeedPassage40" || practiseType == "SpeedLetter30" || practiseType == "SpeedLetter40")
            {

                p.StartInfo.FileName = "C:\\xampp\\htdocs\\ESwiftProject\\Release\\ReleaseW\\ESwift";
                // The child receives these values as space-separated arguments in this fixed
                // order. The path and document are quoted, so spaces in them stay in one argument.
                p.StartInfo.Arguments = Quote(path) + " " + Quote(document) +" "+ practiseType + " " + passageId + " "+uid+" "+practiseTypeId+" ";
                // UseShellExecute must be false for RedirectStandardOutput to be allowed.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // Blocks the constructor until the child process ends.
                p.WaitForExit();
                InitializeComponent();
            }

            else if (practiseType == "SpeedStatement30" || practiseType == "SpeedStatement40")
            {
                p.StartInfo.FileName = "C:\\xampp\\htdocs\\ESwiftProject\\Release\\ReleaseS\\ESwiftExcel";
                p.StartInfo.Arguments = Quote(path) + " " + Quote(document) + " " + practiseType + " " + passageId + " " + uid + " " + practiseTypeId + " ";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.WaitForExit();
                InitializeComponent();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("No");
            }

        }

        // Wraps a value in quotes, doubling its trailing backslashes so that the closing quote
        // is not read as an escaped one.
        static string Quote(string value)
        {
            // For example, C:\a\ becomes "C:\a\\".
            return "\"" + Regex.Replace(value, @"\\+$", "$0$0") + "\"";
        }
    

        

        private void Form1_Load(object sender, EventArgs e)
        {

        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Close();
        }
    }
}

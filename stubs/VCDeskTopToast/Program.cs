// Stand-in for VCDeskTopToast.exe, VAIO Care's desktop toast program, which can't be had.
// It shows each unread ToastItem of ToastConfiguration.xml as one line on standard error, marks it read and saves the file.
using System;
using System.IO;
using System.Xml;
using VAIOCareToolkit.KnownPath;

namespace VCDeskTopToast
{
    public static class Program
    {
        private const string FILE_NAME = @"\Sony Corporation\VAIO Care\ToastManager\ToastConfiguration.xml";

        public static void Main()
        {
            KnownPathManager knownPathManager = new KnownPathManager();
            string fileName = knownPathManager.GetKnownPath(KnownPathManager.PathEnum.ProgramData) + FILE_NAME;
            if (!File.Exists(fileName))
            {
                return;
            }

            // Read as text: an XmlDocument loaded by file name turns the backslashes of a Linux file name into folders.
            XmlDocument document = new XmlDocument();
            document.LoadXml(File.ReadAllText(fileName));
            foreach (XmlElement item in document.SelectNodes("root/ToastItem[@Read='false']"))
            {
                Console.Error.WriteLine("Toast: {0} ({1}, {2}, {3})", item.GetAttribute("Notification"), item.GetAttribute("Action"),
                    item.GetAttribute("NotificationType"), item.GetAttribute("ToastDuration"));
                item.SetAttribute("Read", "true");
            }
            document.Save(fileName);
        }
    }
}

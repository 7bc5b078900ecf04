/*
 * Queues toast entries as ToastItem elements in an XML file under the ProgramData known folder,
 * which the display toast application reads. Before each save, DeleteFileBeforeWrite removes the
 * file when every entry is marked read and that application is not running. The save then either
 * creates a fresh file or prepends the new entry to the existing one. Both steps retry up to four
 * times, sleeping 150 ms after each failure and logging it. DeleteFileForError is shared by both
 * steps to discard the file.
 */
using System;
using System.Text;
using System.Xml;
using VAIOCareToolkit.ModuleEnvironmentController;
using VAIOCareToolkit.KnownPath;
using VAIOCareToolkit.Logger;
using VAIOCareToolkit.App.AppCore;
using System.ComponentModel.Composition;
using VAIOCareToolkit.APIs.Notification;


namespace NotificationPL.Toast
{
    public class ParameterManager
    {
        private const string FOLDER_NAME = @"\Sony Corporation\VAIO Care\ToastManager";
        private const string FILE_NAME = @"\Sony Corporation\VAIO Care\ToastManager\ToastConfiguration.xml";
        private const string DISPLAY_TOAST_APP_NAME = "VCDeskTopToast";

        /// <summary>
        /// When no import has been supplied by the time the constructor runs, the constructor falls
        /// back to the application service locator for the logger.
        /// </summary>
        [Import]
        ILogger _logger;

        public ParameterManager()
        {
          if (_logger == null)
            {
               _logger = ApplicationService.GetInstanceOf<ILogger>();
            }
        }

        /// <summary>
        /// Writes one entry with its action, type and duration stored as text, and with Read set to
        /// "false". The defaults are a normal notification and the default duration.
        /// </summary>
        public void SaveToastParametersToFile(String notification, string action, VAIOCareToolkit.APIs.NotificationType type 
            = VAIOCareToolkit.APIs.NotificationType.NOTIFICATION_NORMAL, VAIOCareToolkit.APIs.ToastDuration duration 
            = VAIOCareToolkit.APIs.ToastDuration.ToastDurationYHalfSecs)
        {
            // Counts failed attempts; the loop stops after four. If all four fail, nothing is
            // written and only the log entries remain.
            int retrytimes = 0;
            KnownPathManager knownPathManager = new KnownPathManager();
            string knownFolderName = knownPathManager.GetKnownPath(KnownPathManager.PathEnum.ProgramData); 
            string folderName = knownFolderName + FOLDER_NAME;
            string fileName = knownFolderName + FILE_NAME;

            // Runs once, before the retry loop. When every existing entry is read, the new entry
            // starts a fresh file instead of growing the old one.
            DeleteFileBeforeWrite();

            while (retrytimes < 4)
            {

                try
                {
                    // An empty or null notification writes nothing. The cleanup above has still
                    // already run.
                    if (string.IsNullOrEmpty(notification))
                    {
                        break;
                    }

                    if (!System.IO.Directory.Exists(folderName))
                    {
                        System.IO.Directory.CreateDirectory(folderName);
                    }

                    // With no file, the document is built from scratch: a root element holding a
                    // single ToastItem.
                    if (!System.IO.File.Exists(fileName))
                    {
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.OmitXmlDeclaration = false;
                        settings.Encoding = new UTF8Encoding(false);
                        using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                        {
                            writer.WriteStartDocument(false);
                            writer.WriteStartElement("root");

                            #region Toast Parameter-1
                            writer.WriteStartElement("ToastItem");
                            writer.WriteAttributeString("Notification", notification);
                            writer.WriteAttributeString("Action", action);
                            writer.WriteAttributeString("NotificationType", type.ToString());
                            writer.WriteAttributeString("ToastDuration", duration.ToString());
                            writer.WriteAttributeString("Read", "false");
                            writer.WriteEndElement();
                            #endregion

                            writer.WriteEndElement();
                            writer.Flush();
                            writer.Close();
                        }
                    }
                    else
                    {
                        XmlDocument document = new XmlDocument();
                        // With the resolver cleared, loading the document does not resolve
                        // external resources.
                        document.XmlResolver = null;
                        document.LoadXml(System.IO.File.ReadAllText(fileName));

                        // If the file has no root element, root is null and PrependChild throws.
                        // The general catch then deletes the file, and the next attempt rebuilds
                        // it through the create branch.
                        XmlNode root = document.SelectSingleNode("root");

                        #region Toast Parameter-1
                        XmlElement item = document.CreateElement("ToastItem");
                        item.SetAttribute("Notification", notification);
                        item.SetAttribute("Action", action);
                        item.SetAttribute("NotificationType", type.ToString());
                        item.SetAttribute("ToastDuration", duration.ToString());
                        item.SetAttribute("Read", "false");
                        // Prepending keeps the newest entry first in the file.
                        root.PrependChild(item);
                        #endregion

                        document.Save(fileName);
                    }
                }
                catch (System.IO.IOException ex)
                {
                    System.Threading.Thread.Sleep(150);
                    retrytimes++;
                    _logger.Log("ToastManager - Failed to save parameter to configuration file: " + ex.Message, Category.Exception, Priority.Medium);
                    continue;
                }
                catch (Exception ex)
                {
                    DeleteFileForError(fileName);

                    retrytimes++;
                    System.Threading.Thread.Sleep(150);

                    _logger.Log("ToastManager - Failed to save parameter to configuration file: " + ex.Message, Category.Exception, Priority.Medium);
                    continue;
                }

                // Reached only after a successful write or an empty notification, and ends the
                // loop.
                break;
            }
        }

        /// <summary>
        /// Deletes the configuration file only when it is not being watched and holds no unread
        /// entry. A file with no ToastItem elements counts as all read.
        /// </summary>
        private void DeleteFileBeforeWrite()
        {
            bool allRead = true;
            int reTryCount = 0;
            
            KnownPathManager knownPathManager = new KnownPathManager();
            string knownFolderName = knownPathManager.GetKnownPath(KnownPathManager.PathEnum.ProgramData);
            string fileName = knownFolderName + FILE_NAME;

            while (reTryCount < 4)
            {
                try
                {
                    //Determine whether the display toast application is running, if yes, we do not delete the file.
                    //Because there is a timer in the display toast will read the configure file cyclically.
                    if (IsToastAppRunning())
                    {
                        break;
                    }

                    if (System.IO.File.Exists(fileName))
                    {

                        string strRead = string.Empty;
                        using (XmlReader xmlReader = XmlReader.Create(new System.IO.StringReader(System.IO.File.ReadAllText(fileName))))
                        {
                            while (xmlReader.Read())
                            {
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    string name = xmlReader.Name;
                                    switch (name)
                                    {
                                        #region item-1
                                        case "ToastItem":
                                            {
                                                // A ToastItem without a Read attribute returns null
                                                // here, so Equals throws. The general catch below
                                                // then deletes the whole file.
                                                strRead = xmlReader["Read"];
                                                if (strRead.Equals("false"))
                                                {
                                                    allRead = false;
                                                }
                                            }
                                            break;
                                        #endregion
                                        default:
                                            break;
                                    }

                                    // This break leaves the reading loop at the first unread
                                    // entry, because the remaining entries cannot change the
                                    // result.
                                    if (!allRead)
                                    {
                                        break;
                                    }
                                }
                            }
                            xmlReader.Close();
                        }
                    }

                    // For example, a file whose two entries are both Read="true" is deleted, while
                    // a single Read="false" entry keeps it.
                    if (allRead && System.IO.File.Exists(fileName))
                    {
                        DeleteFileForError(fileName);
                    }
                }
                catch (System.IO.IOException ex)
                {
                    reTryCount++;
                    System.Threading.Thread.Sleep(150);
                    _logger.Log("ToastManager - Failed to delete file before write: " + ex.Message, Category.Exception, Priority.Medium);
                    continue;
                }
                catch (Exception ex)
                {
                    DeleteFileForError(fileName);
                    _logger.Log("ToastManager - Failed to delete file before write: " + ex.Message, Category.Exception, Priority.Medium);
                }

                break;
            }
            
        }

        /// <summary>
        /// Searches by process name without the extension. It reports running only when more than
        /// one matching process exists.
        /// </summary>
        private bool IsToastAppRunning()
        {
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(DISPLAY_TOAST_APP_NAME);

            return processes.Length > 1;
        }

        /// <summary>
        /// Deletes the file if present and only logs any failure, so callers never see an exception
        /// from here.
        /// </summary>
        private void DeleteFileForError(string fileName)
        {
            try
            {
                if (System.IO.File.Exists(fileName))
                {
                    System.IO.File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                _logger.Log("ToastManager - Failed to delete configuration file: " + ex.Message, Category.Exception, Priority.Medium);
            }
        }
    }
}

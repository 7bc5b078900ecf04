/*
 * Entry point for showing a toast. It normalizes the action into a command-style string and stores
 * it with the message via a new ParameterManager. It then starts the display toast application
 * from the Program Files known folder, without waiting for it to exit. The constructor resolves a
 * logger and records the OS family once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using VAIOCareToolkit.ModuleEnvironmentController;
using VAIOCareToolkit.KnownPath;
using VAIOCareToolkit.Logger;
using VAIOCareToolkit.App.AppCore;
using VAIOCareToolkit.APIs;
using System.ComponentModel.Composition;
using Microsoft.Win32;
using VAIOCareToolkit.APIs.Notification;
using System.IO;

namespace NotificationPL.Toast
{
    public class ToastManager
    {
        public enum SystemType
        {
            Win7,
            Win8,
            UnKonwn
        }
        [Import]
        ILogger _logger;

        private const string DISPLAY_TOAST_APP_NAME = "VCDeskTopToast.exe";
        private const string WORK_DERECTORY = @"\Sony\VAIO Care";

        /// <summary>
        /// The field starts as UnKonwn and is set to Win7 or Win8 by GetSystemType during
        /// construction.
        /// </summary>
        public SystemType systemType = SystemType.UnKonwn;

        public ToastManager()
        {
            if (_logger == null)
            {
                _logger = ApplicationService.GetInstanceOf<ILogger>();
            }

            GetSystemType();
        }

        /// <summary>
        /// Only the first item's ProblemId is used as the issue id. An empty list leaves the id
        /// empty.
        /// </summary>
        public void DisplayToast(String notification, String action, List<NotificationItemState> itemsState, NotificationType type = NotificationType.NOTIFICATION_NORMAL,
                                 ToastDuration duration = ToastDuration.ToastDurationYHalfSecs)
        {
            string issueId = string.Empty;

            if (itemsState.Count > 0)
            {
                issueId = itemsState[0].ProblemId;
            }

            string convertAction = ConvertAction(action, issueId);
            ParameterManager parameterManager = new ParameterManager();

            parameterManager.SaveToastParametersToFile(notification, convertAction, type, duration);

            LaunchToastApplication();
        }

        public void DisplayToast(String notification, String action, NotificationType type = NotificationType.NOTIFICATION_NORMAL, 
            ToastDuration duration = ToastDuration.ToastDurationYHalfSecs)
        {
            string convertAction = ConvertAction(action, String.Empty);
            ParameterManager parameterManager = new ParameterManager();

            parameterManager.SaveToastParametersToFile(notification, convertAction, type, duration);

            LaunchToastApplication();
        }

        private void GetSystemType()
        {
            // The check runs only while the type is still unknown. Version 6.1 yields Win7; 6.2
            // and any higher version yield Win8.
            if (this.systemType == SystemType.UnKonwn)
            {
                systemType = SystemType.Win7;
                Version osVersion = System.Environment.OSVersion.Version;
                Version win8Version = new Version("6.2");
                if (osVersion >= win8Version)
                {
                    systemType = SystemType.Win8;
                }
            }
        }

        /// <summary>
        /// Turns the action into an argument string. Null or empty gives "", "ViewMessages" and
        /// values already starting with "-" are unchanged, and anything else gets a "-" prefix.
        /// </summary>
        private string ConvertAction(string action, string issueId)
        {
            string convertAction = string.Empty;

            if (!string.IsNullOrEmpty(action))
            {
                if (action.StartsWith("-"))
                {
                    convertAction = action; 
                }
                else if (String.Equals("ViewMessages", action))
                {
                    convertAction = action;
                }
                else
                {
                    convertAction = "-" + action;
                }
            }

            // Only these two actions carry an issue id. For example, "hwhelp" with id P1 becomes
            // "-hwhelp;P1", while "solutioncenter" with no id stays "-solutioncenter".
            if (convertAction.Equals("-hwhelp") || convertAction.Equals("-solutioncenter"))
            {
                if (!string.IsNullOrEmpty(issueId))
                {
                    convertAction += ";" + issueId;
                }

            }

            // Without an id, hwhelp still gets a trailing separator, so "hwhelp" becomes
            // "-hwhelp;".
            if (convertAction.Equals("-hwhelp") && string.IsNullOrEmpty(issueId))
            {
                convertAction += ";";
            }

            return convertAction;
        }

        private void LaunchToastApplication()
        {
            KnownPathManager knownPathManager = new KnownPathManager();
            string rootDir = knownPathManager.GetKnownPath(KnownPathManager.PathEnum.ProgramFiles);
            string toastDir = rootDir + WORK_DERECTORY;
            string toastPath = System.IO.Path.Combine(toastDir, DISPLAY_TOAST_APP_NAME);
            // If the executable is missing, nothing is launched and nothing is logged; the saved
            // entry stays in the file.
            if (File.Exists(toastPath))
            {
                LaunchTargetProcess(DISPLAY_TOAST_APP_NAME, toastDir, "", false);
            }
        }

        /// <summary>
        /// Starts the process with no window and logs any failure instead of throwing. Disposing
        /// the Process object here releases its handle but does not end the started process.
        /// </summary>
        private void LaunchTargetProcess(string name, string workDirectory, string command, bool wait)
        {
            try
            {
                using (Process process = new Process())
                {
                    var processName = System.IO.Path.Combine(workDirectory, name);
                    var processStartInfo = new ProcessStartInfo(processName);
                    processStartInfo.WorkingDirectory = workDirectory;
                    processStartInfo.Arguments = command;
                    // Shell execution must be off for standard output redirection to be allowed.
                    processStartInfo.UseShellExecute = false;
                    processStartInfo.RedirectStandardOutput = true;
                    processStartInfo.CreateNoWindow = true;
                    processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    process.StartInfo = processStartInfo;
                    process.Start();

                    // The toast launch passes false, so DisplayToast returns as soon as the
                    // process starts.
                    if (wait)
                    {
                        process.WaitForExit();
                    }
                }
            }
            catch (Exception exp)
            {
                _logger.Log("ToastManager - Failed to launch display toast application: " + exp.Message, Category.Exception, Priority.Medium);
            }
        }

    }
}

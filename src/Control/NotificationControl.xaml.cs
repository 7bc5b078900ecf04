using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NotificationPL.Properties;
using System.Diagnostics;
using VAIOCareToolkit.APIs.Notification;
using VAIOCareToolkit.ModuleEnvironmentController;
using VAIOCareToolkit.BaseClasses;

namespace NotificationPL.Control
{
    /// <summary>
    /// Interaction logic for NotificationControl.xaml
    /// </summary>
    public partial class NotificationControl : UserControl
    {

        public NotificationControl()
        {
            // InitializeComponent must run first so the XAML-defined elements exist before
            // properties are assigned.
            this.InitializeComponent();

            // The commands are created here because their getters only return these fields; a
            // binding read before this point would get null.
            this._toolCommand  = new DelegateCommand(ExecuteTool);
            this._closeCommand = new DelegateCommand(ExecuteClose);
            this._clientAreaCommand = new DelegateCommand(ExecuteClientArea);
            this._button1Command = new DelegateCommand(ExecuteButton1);
            this._button2Command = new DelegateCommand(ExecuteButton2);

            // The dependency properties are registered without default metadata, so their starting
            // values are set here. ButtonSet 0 leaves no bit set for any button mask.
            this.ButtonSet = 0;
            this.NotificationType = Notification.Normal;
            this.ShowTool = false;
            this.Message = String.Empty;
            this.Title = "VAIO Care";
            this.ShowCheckbox = false;
            this.DoNotShowChecked = false;

            //Set control DataContext
            this.DataContext = this;
        }

        #region Control Properties

        public static readonly DependencyProperty NotificationTypeProperty = DependencyProperty.Register("NotificationType", typeof(Notification), typeof(NotificationControl));
        public Notification NotificationType
        {
            get { return (Notification)GetValue(NotificationTypeProperty); }
            set { SetValue(NotificationTypeProperty, value); }
        }

        public static readonly DependencyProperty ShowToolProperty = DependencyProperty.Register("ShowTool",typeof(bool),typeof(NotificationControl));
        public bool ShowTool
        {
            get { return (bool)GetValue(ShowToolProperty); }
            set { SetValue(ShowToolProperty, value); }
        }

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message",typeof(string),typeof(NotificationControl));
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(NotificationControl));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        //Button properties
        public static readonly DependencyProperty ButtonSetProperty = DependencyProperty.Register("ButtonSet", typeof(uint), typeof(NotificationControl));
        public uint ButtonSet
        {
            get { return (uint)GetValue(ButtonSetProperty); }
            set { SetValue(ButtonSetProperty, value); }
        }

        public static readonly DependencyProperty Button1TextProperty = DependencyProperty.Register("Button1Text", typeof(string), typeof(NotificationControl));
        public string Button1Text
        {
            get { return (string)GetValue(Button1TextProperty); }
            set { SetValue(Button1TextProperty, value); }
        }

        public static readonly DependencyProperty Button2TextProperty = DependencyProperty.Register("Button2Text", typeof(string), typeof(NotificationControl));
        public string Button2Text
        {
            get { return (string)GetValue(Button2TextProperty); }
            set { SetValue(Button2TextProperty, value); }
        }

        public static readonly DependencyProperty ShowCheckboxProperty = DependencyProperty.Register("ShowCheckbox", typeof(bool), typeof(NotificationControl));
        public bool ShowCheckbox
        {
            get { return (bool)GetValue(ShowCheckboxProperty); }
            set { SetValue(ShowCheckboxProperty, value); }
        }

        public static readonly DependencyProperty DoNotShowCheckedProperty = DependencyProperty.Register("DoNotShowChecked", typeof(bool), typeof(NotificationControl));
        /// <summary>
        /// Reflects the checkbox state only; nothing in this class reads it.
        /// </summary>
        public bool DoNotShowChecked
        {
            get { return (bool)GetValue(DoNotShowCheckedProperty);  }
            set { SetValue(DoNotShowCheckedProperty, value);  }
        }

        #endregion

        #region Control Behaviours

        /// <summary>
        /// The name of the API action associated with
        /// the client area click event.
        /// </summary>
        public string Parameter { get; set; }

        /// <summary>
        /// The command to execute when the tool button is clicked
        /// </summary>
        public delegate void Action();
        private Action _onToolCommand;
        public Action OnToolCommand
        {
            get { return _onToolCommand; }
            set { _onToolCommand = value;  }
        }

        /// <summary>
        /// The command to execute when the client space is clicked.
        /// The string parameter will consist of the API Action of
        /// the event
        /// </summary>
        public delegate void ActionParam(string action);
        private ActionParam _onClientAreaCommand;
        public ActionParam OnClientAreaCommand
        {
            get { return _onClientAreaCommand; }
            set { _onClientAreaCommand = value;  }
        }

        /// <summary>
        /// Command to execute when Button1 is clicked
        /// </summary>
        private Action _onButton1Command;
        public Action OnButton1Command
        {
            get { return _onButton1Command; }
            set { _onButton1Command = value;  }
        }

        /// <summary>
        /// Command to execute when Button2 is clicked
        /// </summary>
        private Action _onButton2Command;
        public Action OnButton2Command
        {
            get { return _onButton2Command; }
            set { _onButton2Command = value;  }
        }

        private Action _onCloseCommand;
        /// <summary>
        /// Command to execute when the close button is clicked
        /// </summary>
        public Action OnCloseCommand
        {
            get { return _onCloseCommand; }
            set { _onCloseCommand = value;  }
        }

        #endregion

        #region Control Commands
        public ICommand ToolCommand
        {
            get { return this._toolCommand; }
        }
        public DelegateCommand _toolCommand;

        public ICommand CloseCommand
        {
            get { return this._closeCommand; }
        }
        public DelegateCommand _closeCommand;

        /// <summary>
        /// Gets the command to Execute when a client area is clicked
        /// </summary>
        public DelegateCommand ClientAreaCommand
        {
            get { return this._clientAreaCommand; }
        }
        public DelegateCommand _clientAreaCommand;

        /// <summary>
        /// Gets the command to Execute when Button 1 is clicked.
        /// </summary>
        public DelegateCommand Button1Command
        {
            get { return this._button1Command; }
        }
        public DelegateCommand _button1Command;


        /// <summary>
        /// Gets the command to Execute when Button 2 is clicked
        /// </summary>
        public DelegateCommand Button2Command
        {
            get { return this._button2Command; }
        }
        public DelegateCommand _button2Command;

        #endregion

        #region Command method implementations

        /// <summary>
        /// Calls the handler with Parameter, then closes. With no handler set, the click does
        /// nothing and the notification stays open.
        /// </summary>
        public void ExecuteClientArea()
        {
            Trace.WriteLine("NotificationControl: Execute Client area click");

            // The close call is inside this check, so a handler must be assigned for the click to
            // dismiss the notification.
            if (this.OnClientAreaCommand != null)
            {
                this.OnClientAreaCommand.Invoke(Parameter);
                ExecuteClose();
            }
            
        }

        /// <summary>
        /// Unlike the other actions, the tool action never closes the notification.
        /// </summary>
        public void ExecuteTool()
        {
            Trace.WriteLine("NotificationControl: Execute Tool Command");

            if (this.OnToolCommand != null)
            {
                this.OnToolCommand.Invoke();
            }

        }

        /// <summary>
        /// Closes only after a handler has run; with no handler assigned, the button leaves the
        /// notification open.
        /// </summary>
        public void ExecuteButton1()
        {
            Trace.WriteLine("NotificationControl: Execute Button1 Command");

            if (this.OnButton1Command != null)
            {
                this.OnButton1Command.Invoke();
                ExecuteClose();
            }

        }

        /// <summary>
        /// Same rule as Button1: with no handler assigned, nothing happens.
        /// </summary>
        public void ExecuteButton2()
        {
            Trace.WriteLine("NotificationControl: Execute Button2 Command");

            if (this.OnButton2Command != null)
            {
                this.OnButton2Command.Invoke();
                ExecuteClose();
            }
         
        }

        /// <summary>
        /// Shared by the close button and the other actions. The window is hidden first, then
        /// OnCloseCommand runs.
        /// </summary>
        public void ExecuteClose()
        {

            Trace.WriteLine("NotificationControl: Execute Close Command");

            // Null when the control is not hosted in a Window. The hide is then skipped, but
            // OnCloseCommand still runs.
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                // Hidden rather than closed, so the Window instance stays alive.
                window.Visibility = Visibility.Hidden;
            }

            if (this.OnCloseCommand != null)
            {
                this.OnCloseCommand.Invoke();
            }
        }
        #endregion

        #region Toast Support
        /// <summary>
        /// For the toast controller to be able to stop or restart animations this user control requires a reference
        /// to the controller being used to position it.
        /// </summary>
        public IToastController ToastController { get; set; }

        /// <summary>
        /// Fires when the mouse enters the base control area of a toast.
        /// If controlling toast, stop the timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            //If we have a toast controller stop the animation
            if (this.ToastController != null)
            {
                // Pauses the toast while the pointer is over it. RestartToastAnimation in
                // OnMouseLeave is its counterpart.
                this.ToastController.StopToastAnimation();
            }
        }

        /// <summary>
        /// Fires when the mouse leaves the base control area of a toast.
        /// If controlling toast, restart the animation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            //If we have a toast controller restart the animation
            if (this.ToastController != null)
            {
                this.ToastController.RestartToastAnimation();
            }
        }

        #endregion
    }
}

/*
 * A user control for picking a file to save to: its dependency properties hold the chosen path and
 * the dialog's settings, so each can be bound from XAML, and the click handler builds a new
 * SaveFileDialog from them on every click. Only a confirmed dialog writes the full path into
 * SelectedFileName and then raises SelectedFileChanged, so handlers of the event read the new
 * path.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ConfigCreate.Controls
{
    /// <summary>
    /// CreateControlSaveFile.xaml 的交互逻辑
    /// </summary>
    public partial class CreateControlSaveFile : UserControl
    {
        /// <summary>
        /// Starts as an empty string, not null; the click handler tests with IsNullOrEmpty, so a
        /// null from a binding is treated the same way.
        /// </summary>
        public static readonly DependencyProperty SelectedFileNameProperty = DependencyProperty.Register(nameof(SelectedFileName), typeof(string), typeof(CreateControlSaveFile), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty DialogTitleProperty = DependencyProperty.Register(nameof(DialogTitle), typeof(string), typeof(CreateControlSaveFile), new PropertyMetadata("请选择保存文件"));
        /// <summary>
        /// One description|pattern pair that matches every file.
        /// </summary>
        public static readonly DependencyProperty DialogFilterProperty = DependencyProperty.Register(nameof(DialogFilter), typeof(string), typeof(CreateControlSaveFile), new PropertyMetadata("所有文件|*.*"));
        public static readonly DependencyProperty DefaultExtProperty = DependencyProperty.Register(nameof(DefaultExt), typeof(string), typeof(CreateControlSaveFile), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty InitialDirectoryProperty = DependencyProperty.Register(nameof(InitialDirectory), typeof(string), typeof(CreateControlSaveFile), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(CreateControlSaveFile), new PropertyMetadata(false));

        /// <summary>
        /// Raised only by a confirmed dialog, not when SelectedFileName changes through a binding
        /// or code.
        /// </summary>
        public event EventHandler<EventArgs>? SelectedFileChanged;

        public CreateControlSaveFile()
        {
            InitializeComponent();
        }

        public string SelectedFileName
        {
            get { return (string)GetValue(SelectedFileNameProperty); }
            set { SetValue(SelectedFileNameProperty, value); }
        }
        public string DialogTitle
        {
            get { return (string)GetValue(DialogTitleProperty); }
            set { SetValue(DialogTitleProperty, value); }
        }
        public string DialogFilter
        {
            get { return (string)GetValue(DialogFilterProperty); }
            set { SetValue(DialogFilterProperty, value); }
        }
        public string DefaultExt
        {
            get { return (string)GetValue(DefaultExtProperty); }
            set { SetValue(DefaultExtProperty, value); }
        }
        public string InitialDirectory
        {
            get { return (string)GetValue(InitialDirectoryProperty); }
            set { SetValue(InitialDirectoryProperty, value); }
        }
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        //保存按钮
        private void SaveFile_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = this.DialogTitle;
            saveFileDialog.Filter = this.DialogFilter;
            saveFileDialog.DefaultExt = this.DefaultExt;
            // An empty InitialDirectory leaves the starting folder to the dialog.
            saveFileDialog.InitialDirectory = this.InitialDirectory;

            // The current file preselects the dialog when its folder exists, otherwise the dialog
            // opens in InitialDirectory.
            if (!string.IsNullOrEmpty(SelectedFileName))
            {
                // For example C:\out\report.csv gives DirectoryName C:\out and Name report.csv.
                var fileinfo = new System.IO.FileInfo(SelectedFileName);
                // Directory is null for a root path such as C:\, and the comparison with true
                // treats that like a missing folder.
                if (fileinfo.Directory?.Exists == true)
                {
                    saveFileDialog.InitialDirectory = fileinfo.DirectoryName;
                    saveFileDialog.FileName = fileinfo.Name;
                }
            }
            // A cancelled dialog leaves SelectedFileName unchanged and raises no event.
            if (saveFileDialog.ShowDialog() == true)
            {
                SelectedFileName = saveFileDialog.FileName;
                // Raised after the property is set, so handlers see the new path.
                SelectedFileChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

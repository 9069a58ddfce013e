/*
 * Lets the user pick a folder through a Windows Forms FolderBrowserDialog configured from the
 * control's dependency properties. On OK it stores the chosen path in SelectedPath and raises
 * SelectedPathChanged. The dialog is seeded with the current SelectedPath, so reopening it starts
 * at the previous choice.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ConfigCreate.Controls
{
    /// <summary>
    /// CreateControlOpenFolder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateControlOpenFolder : UserControl
    {
        public static readonly DependencyProperty SelectedPathProperty = DependencyProperty.Register(nameof(SelectedPath), typeof(string), typeof(CreateControlOpenFolder), new PropertyMetadata(string.Empty));
        public static readonly  DependencyProperty DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(string), typeof(CreateControlOpenFolder), new PropertyMetadata("请选择目录"));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(CreateControlOpenFolder), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowNewFolderButtonProperty = DependencyProperty.Register(nameof(ShowNewFolderButton), typeof(bool), typeof(CreateControlOpenFolder), new PropertyMetadata(true));
        /// <summary>
        /// Desktop by default; the dialog only browses within the tree of this root folder.
        /// </summary>
        public static readonly DependencyProperty RootFolderProperty = DependencyProperty.Register(nameof(RootFolder), typeof(Environment.SpecialFolder), typeof(CreateControlOpenFolder), new PropertyMetadata(Environment.SpecialFolder.Desktop));

        /// <summary>
        /// Raised only after the user confirms the dialog, not when SelectedPath is set by code or
        /// a binding.
        /// </summary>
        public event EventHandler<EventArgs>? SelectedPathChanged;

        public CreateControlOpenFolder()
        {
            InitializeComponent();
        }

        public string SelectedPath
        {
            get { return (string)GetValue(SelectedPathProperty); }
            set { SetValue(SelectedPathProperty, value); }
        }
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool ShowNewFolderButton
        {
            get { return (bool)GetValue(ShowNewFolderButtonProperty); }
            set { SetValue(ShowNewFolderButtonProperty, value); }
        }


        public Environment.SpecialFolder RootFolder
        {
            get { return (Environment.SpecialFolder)GetValue(RootFolderProperty); }
            set { SetValue(RootFolderProperty, value); }
        }

        //打开按钮
        private void OpenFile_Click(object sender, RoutedEventArgs e)
        {
            // A new dialog is created on each click, so it shares nothing between openings except
            // the values copied from the properties.
            var folder_dialog=new System.Windows.Forms.FolderBrowserDialog();
            folder_dialog.Description = this.Description;
            folder_dialog.RootFolder = this.RootFolder;
            folder_dialog.SelectedPath = this.SelectedPath;
            folder_dialog.ShowNewFolderButton = this.ShowNewFolderButton;
            // Only OK counts; any other result leaves SelectedPath unchanged and raises no event.
            if( folder_dialog.ShowDialog()== System.Windows.Forms.DialogResult.OK)
            {
                // SelectedPath is updated before the event, so handlers read the new path.
                this.SelectedPath= folder_dialog.SelectedPath;
                this.SelectedPathChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

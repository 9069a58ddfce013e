/*
 * Lets the user pick files through a Win32 OpenFileDialog built from the title and filter
 * properties, keeps the chosen paths in DataList, and mirrors the last one in SelectedFileName. In
 * multi-select mode ShowBox is set so the list can be shown, and tagCon handles the
 * Tag.ClosedEvent of its tags. After a tag closes, Tag_OnClosed reports DataList and moves
 * SelectedFileName to the new last entry, or clears it and hides the box when the list is empty.
 * Switching Multiselect on also forces IsReadOnly.
 */
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ConfigCreate.Controls
{
    /// <summary>
    /// CreateControlOpenFile.xaml 的交互逻辑
    /// </summary>
    public partial class CreateControlOpenFile : UserControl
    {
        public static readonly DependencyProperty SelectedFileNameProperty = DependencyProperty.Register(nameof(SelectedFileName), typeof(string), typeof(CreateControlOpenFile), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty DialogTitleProperty = DependencyProperty.Register(nameof(DialogTitle), typeof(string), typeof(CreateControlOpenFile), new PropertyMetadata("请选择文件"));
        public static readonly DependencyProperty DialogFilterProperty = DependencyProperty.Register(nameof(DialogFilter), typeof(string), typeof(CreateControlOpenFile), new PropertyMetadata("所有文件|*.*"));
        /// <summary>
        /// Only turning Multiselect on changes IsReadOnly; setting it back to false leaves
        /// IsReadOnly true.
        /// </summary>
        public static readonly DependencyProperty MultiselectProperty = DependencyProperty.Register(nameof(Multiselect), typeof(bool), typeof(CreateControlOpenFile), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d,e) =>
        {
            if ((bool)e.NewValue)
            {
                ((CreateControlOpenFile)d).IsReadOnly = true;
            }
        }));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(CreateControlOpenFile), new PropertyMetadata(false));
        /// <summary>
        /// True after a multi-select pick, false once a tag close leaves DataList empty.
        /// </summary>
        internal static readonly DependencyProperty ShowBoxProperty = DependencyProperty.Register(nameof(ShowBox), typeof(bool), typeof(CreateControlOpenFile), new PropertyMetadata(false));



        public event EventHandler<ObservableCollection<string>>? SelectedFileChanged;
        public ObservableCollection<string> DataList { get; set; } = new ObservableCollection<string>();

        public CreateControlOpenFile()
        {
            InitializeComponent();
            this.tagCon.AddHandler(HandyControl.Controls.Tag.ClosedEvent, new RoutedEventHandler(Tag_OnClosed));
        }

        private void Tag_OnClosed(object sender, RoutedEventArgs e)
        {
            // The event fires before SelectedFileName is updated, so handlers still read the
            // previous name there.
            SelectedFileChanged?.Invoke(this, DataList);
            if (DataList.Count > 0)
            {
            SelectedFileName = DataList[DataList.Count - 1];
        }
            else
            {
                SelectedFileName = string.Empty;
                ShowBox = false;
            }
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
        public bool Multiselect
        {
            get { return (bool)GetValue(MultiselectProperty); }
            set { SetValue(MultiselectProperty, value); }
        }
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        internal bool ShowBox
        {
            get { return (bool)GetValue(ShowBoxProperty); }
            set { SetValue(ShowBoxProperty, value); }
        }


        //打开按钮
        private void OpenFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = this.DialogTitle;
            openFileDialog.Filter = this.DialogFilter;

            // The dialog starts in the folder of the current file only if that folder still
            // exists.
            if (!string.IsNullOrEmpty(SelectedFileName))
            {
                var fileinfo = new System.IO.FileInfo(SelectedFileName);
                if (fileinfo.Directory?.Exists == true)
                {
                    openFileDialog.InitialDirectory = fileinfo.DirectoryName;
                }
            }
            if (openFileDialog.Multiselect != this.Multiselect)
            {
                openFileDialog.Multiselect = this.Multiselect;
            }
            // The last chosen path is pre-filled as the dialog's file name.
            if (DataList.Count > 0)
            {
                openFileDialog.FileName = DataList[DataList.Count - 1];
            }
            // Cancel leaves DataList, SelectedFileName and ShowBox unchanged and raises no event.
            if (openFileDialog.ShowDialog() == true)
            {
                // A confirmed pick replaces the earlier list instead of adding to it.
                this.DataList.Clear();
                if (Multiselect)
                {
                    foreach (var item in openFileDialog.FileNames)
                    {
                        this.DataList.Add(item);
                    }
                    // DataList is not empty after OK, so its last entry is the last name in
                    // FileNames.
                    SelectedFileName = DataList[DataList.Count - 1];
                    ShowBox = true;
                }
                else
                {
                    // The single-select path leaves ShowBox at whatever value it had.
                    this.DataList.Add(openFileDialog.FileName);
                    SelectedFileName = openFileDialog.FileName;
                }
                SelectedFileChanged?.Invoke(this, DataList);
            }
        }
    }
}

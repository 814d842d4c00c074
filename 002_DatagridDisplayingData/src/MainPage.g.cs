namespace DatagridDisplayingData {
    
    
    public partial class MainPage : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock TitleTextBlock;
        
        internal System.Windows.Controls.StackPanel ActionsStackPanel;
        
        internal System.Windows.Controls.TextBlock ActionsTextBlock;
        
        internal System.Windows.Controls.Button ChangeButton;
        
        internal System.Windows.Controls.DataGrid BookDataGrid;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/DatagridDisplayingData;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitleTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("TitleTextBlock")));
            this.ActionsStackPanel = ((System.Windows.Controls.StackPanel)(this.FindName("ActionsStackPanel")));
            this.ActionsTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("ActionsTextBlock")));
            this.ChangeButton = ((System.Windows.Controls.Button)(this.FindName("ChangeButton")));
            this.BookDataGrid = ((System.Windows.Controls.DataGrid)(this.FindName("BookDataGrid")));
        }
    }
}

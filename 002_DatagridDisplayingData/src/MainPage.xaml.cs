/*
 * Builds a fixed list of sixteen books and shows them in BookDataGrid. The constructor creates the
 * page's controls, fills the list, and then hands the same list to the grid as its ItemsSource. As
 * the grid creates each row, BookDataGrid_LoadingRow styles it by the book's category. Thriller
 * rows are painted red and fixed at 40 high, and every other row has both settings reset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DatagridDisplayingData
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Filled once by LoadBooks, and the grid keeps this same List reference. List&lt;Book&gt;
        /// raises no collection-change notification, so items added to it later do not appear as
        /// new rows.
        /// </summary>
        private List<Book> bookCollection;
        
        public MainPage()
        {
            // Must run first, because it creates BookDataGrid from the page markup; before this
            // call the field is null and setting ItemsSource would throw.
            InitializeComponent();
            // Must come before the ItemsSource assignment, since bookCollection stays null until
            // LoadBooks creates it, and a null source shows no rows.
            LoadBooks();
            BookDataGrid.ItemsSource = bookCollection;
        }

        /// <summary>
        /// Replaces bookCollection with a new list and adds the books in this fixed order. The grid
        /// shows them in this order until the user sorts it.
        /// </summary>
        private void LoadBooks()
        {
            bookCollection = new List<Book>();
            Book nbook = new Book();
            nbook.Title = "Book AAA";
            nbook.Author = "Author AAA";
            nbook.Language = Languages.English;
            nbook.PageCount = 350;
            nbook.Publisher = "Publisher BBB";
            nbook.PurchaseDate = new DateTime(2009, 3, 10);
            nbook.ImageName = "AAA.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Computing;
            bookCollection.Add(nbook);

            // A fresh Book is needed for each entry. Reusing the previous instance would add the
            // same reference again, and those rows would all show the last values assigned.
            nbook = new Book();
            nbook.Title = "Book BBB";
            nbook.Author = "Author AAA";
            nbook.Language = Languages.Dutch;
            nbook.PageCount = 667;
            nbook.Publisher = "Publisher AAA";
            nbook.PurchaseDate = new DateTime(2009, 4, 11);
            nbook.ImageName = "BBB.png";
            nbook.AlreadyRead = false;
            // Thriller here makes this row red and 40 high through BookDataGrid_LoadingRow; five
            // of the sixteen entries have this category (BBB, DDD, JJJ, KKK, OOO).
            nbook.Category = Category.Thriller;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book CCC";
            nbook.Author = "Author AAA";
            nbook.Language = Languages.French;
            nbook.PageCount = 289;
            nbook.Publisher = "Publisher AAA";
            nbook.PurchaseDate = new DateTime(2009, 12, 10);
            nbook.ImageName = "CCC.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Fiction;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book DDD";
            nbook.Author = "Author BBB";
            nbook.Language = Languages.German;
            nbook.PageCount = 200;
            nbook.Publisher = "Publisher DDD";
            nbook.PurchaseDate = new DateTime(2009, 1, 20);
            nbook.ImageName = "DDD.png";
            nbook.AlreadyRead = false;
            nbook.Category = Category.Thriller;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book EEE";
            nbook.Author = "Author BBB";
            nbook.Language = Languages.German;
            nbook.PageCount = 403;
            nbook.Publisher = "Publisher DDD";
            nbook.PurchaseDate = new DateTime(2007, 3, 1);
            nbook.ImageName = "EEE.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Biography;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book FFF";
            nbook.Author = "Author AAA";
            nbook.Language = Languages.English;
            nbook.PageCount = 296;
            nbook.Publisher = "Publisher AAA";
            nbook.PurchaseDate = new DateTime(2009, 9, 4);
            nbook.ImageName = "FFF.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Comics;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book GGG";
            nbook.Author = "Author CCC";
            nbook.Language = Languages.English;
            nbook.PageCount = 123;
            nbook.Publisher = "Publisher CCC";
            nbook.PurchaseDate = new DateTime(2006, 6, 11);
            nbook.ImageName = "GGG.png";
            nbook.AlreadyRead = false;
            nbook.Category = Category.Comics;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book HHH";
            nbook.Author = "Author CCC";
            nbook.Language = Languages.Dutch;
            nbook.PageCount = 675;
            nbook.Publisher = "Publisher CCC";
            nbook.PurchaseDate = new DateTime(2007, 1, 31);
            nbook.ImageName = "HHH.png";
            nbook.AlreadyRead = false;
            nbook.Category = Category.Fiction;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book III";
            nbook.Author = "Author DDD";
            nbook.Language = Languages.French;
            // The 1300 pages held by this entry make it the largest PageCount in the list; the
            // property is an int, so the grid holds it as a number, not text.
            nbook.PageCount = 1300;
            nbook.Publisher = "Publisher DDD";
            nbook.PurchaseDate = new DateTime(2008, 7, 1);
            nbook.ImageName = "III.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Computing;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book JJJ";
            nbook.Author = "Author AAA";
            nbook.Language = Languages.Dutch;
            nbook.PageCount = 189;
            nbook.Publisher = "Publisher AAA";
            nbook.PurchaseDate = new DateTime(2008, 9, 21);
            nbook.ImageName = "JJJ.png";
            nbook.AlreadyRead = false;
            nbook.Category = Category.Thriller;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book KKK";
            nbook.Author = "Author BBB";
            nbook.Language = Languages.French;
            nbook.PageCount = 200;
            nbook.Publisher = "Publisher BBB";
            nbook.PurchaseDate = new DateTime(2009, 1, 2);
            nbook.ImageName = "KKK.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Thriller;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book LLL";
            nbook.Author = "Author DDD";
            nbook.Language = Languages.English;
            nbook.PageCount = 400;
            nbook.Publisher = "Publisher CCC";
            nbook.PurchaseDate = new DateTime(2009, 10, 23);
            nbook.ImageName = "LLL.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Computing;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book MMM";
            nbook.Author = "Author AAA";
            nbook.Language = Languages.German;
            nbook.PageCount = 100;
            nbook.Publisher = "Publisher DDD";
            nbook.PurchaseDate = new DateTime(2009, 4, 5);
            nbook.ImageName = "MMM.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Fiction;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book NNN";
            nbook.Author = "Author DDD";
            nbook.Language = Languages.English;
            nbook.PageCount = 209;
            nbook.Publisher = "Publisher CCC";
            nbook.PurchaseDate = new DateTime(2008, 12, 24);
            nbook.ImageName = "NNN.png";
            nbook.AlreadyRead = false;
            nbook.Category = Category.Fiction;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book OOO";
            nbook.Author = "Author BBB";
            nbook.Language = Languages.English;
            nbook.PageCount = 567;
            nbook.Publisher = "Publisher DDD";
            nbook.PurchaseDate = new DateTime(2009, 2, 2);
            nbook.ImageName = "OOO.png";
            nbook.AlreadyRead = true;
            nbook.Category = Category.Thriller;
            bookCollection.Add(nbook);

            nbook = new Book();
            nbook.Title = "Book PPP";
            nbook.Author = "Author CCC";
            nbook.Language = Languages.Dutch;
            nbook.PageCount = 200;
            nbook.Publisher = "Publisher AAA";
            nbook.PurchaseDate = new DateTime(2009, 9, 9);
            nbook.ImageName = "PPP.png";
            nbook.AlreadyRead = false;
            nbook.Category = Category.Computing;
            // After this add the list holds all sixteen books, ready for the constructor to bind.
            bookCollection.Add(nbook);
        }

        /// <summary>
        /// Rows can be reused for other items as the grid scrolls. For that reason each branch sets
        /// both Background and Height. Without the else branch, a reused row could keep the red
        /// colour and 40 height of a thriller it showed before.
        /// </summary>
        private void BookDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Every item in bookCollection is a Book, so the row's DataContext cast yields the
            // book this row displays.
            Book nbook = e.Row.DataContext as Book;
            // Only Thriller rows are highlighted. For example, Book BBB (Thriller) gets red and
            // 40, while Book AAA (Computing) takes the else branch.
            if (nbook.Category == Category.Thriller)
            {
                // A new brush is created for each thriller row as it loads.
                e.Row.Background = new SolidColorBrush(Colors.Red);
                e.Row.Height = 40;
            }
            else
            {
                // Clears any brush an earlier thriller put on this row, so the row no longer shows
                // that red.
                e.Row.Background = null;
                // NaN leaves the height unset, so the row sizes itself to its content instead of
                // keeping the fixed 40 of a thriller row.
                e.Row.Height = double.NaN;
            }
        }

        private void ChangeButton_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}

/*
 * Defines a plain book record and two enumerations for its category and language. Each Book
 * property only reads or writes its private backing field, with no checks and no change
 * notification. A data-bound grid is therefore not told when a property is set from code after the
 * grid has read it.
 */
using System;

namespace DatagridDisplayingData
{
    /// <summary>
    /// A Book whose Category is never set holds Thriller, because Thriller is the first member and
    /// so has the default value 0.
    /// </summary>
    public enum Category
    {
        Thriller,
        Fiction,
        Comics,
        Computing,
        Biography
    }
    /// <summary>
    /// Likewise, a Book whose Language is never set reads as English, the member with value 0.
    /// </summary>
    public enum Languages
    {
        English,
        Dutch,
        French,
        German
    }
    public class Book
    {
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        private string author;
        public string Author
        {
            get { return author; }
            set { author = value; }
        }
        private int pageCount;
        public int PageCount
        {
            get { return pageCount; }
            set { pageCount = value; }
        }
        private DateTime purchaseDate;
        public DateTime PurchaseDate
        {
            get { return purchaseDate; }
            set { purchaseDate = value; }
        }
        private Category category;
        public Category Category
        {
            get { return category; }
            set { category = value; }
        }
        private string publisher;
        public string Publisher
        {
            get { return publisher; }
            set { publisher = value; }
        }
        private Languages language;
        public Languages Language
        {
            get { return language; }
            set { language = value; }
        }
        private string imageName;
        public string ImageName
        {
            get { return imageName; }
            set { imageName = value; }
        }
        private bool alreadyRead;
        public bool AlreadyRead
        {
            get { return alreadyRead; }
            set { alreadyRead = value; }
        }
    }
}

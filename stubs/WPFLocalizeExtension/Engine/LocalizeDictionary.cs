// Stand-in for WPFLocalizeExtension's LocalizeDictionary (not served): holds the culture in which
// every localized value is looked up and tells the markup extensions when it changes.
namespace WPFLocalizeExtension.Engine
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;

    public class LocalizeDictionary : INotifyPropertyChanged
    {
        private static readonly LocalizeDictionary instance = new LocalizeDictionary();

        private CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

        private bool setCurrentThreadCulture = true;

        private LocalizeDictionary()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public static LocalizeDictionary Instance
        {
            get { return instance; }
        }

        public static CultureInfo CurrentCulture
        {
            get { return instance.Culture; }
        }

        /// <summary>
        /// Gets or sets the culture of the looked-up values. When SetCurrentThreadCulture is true,
        /// the current thread's culture and UI culture follow it.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                return this.culture;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                if (this.setCurrentThreadCulture)
                {
                    Thread.CurrentThread.CurrentCulture = value;
                    Thread.CurrentThread.CurrentUICulture = value;
                }

                if (!Equals(this.culture, value))
                {
                    this.culture = value;
                    this.OnPropertyChanged(nameof(this.Culture));
                }
            }
        }

        public bool SetCurrentThreadCulture
        {
            get
            {
                return this.setCurrentThreadCulture;
            }

            set
            {
                this.setCurrentThreadCulture = value;
                this.OnPropertyChanged(nameof(this.SetCurrentThreadCulture));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

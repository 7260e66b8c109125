/*
 * Bindable record of a document's id, file cabinet id, title and thumbnail bytes. Each setter
 * returns early when the value is unchanged and raises PropertyChanged otherwise.
 */
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Windows;

namespace WellaVo.Fleet
{
    public class DocuwareDocument : BindableBase
    {
        // Constructors
        public DocuwareDocument()
        {
        }

        private int id;
        public int Id
        {
            get => id;
            set
            {
                if (id == value) return;
                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        private string fileCabinetId;
        public string FileCabinetId
        {
            get => fileCabinetId;
            set
            {
                // Ordinal comparison is case-sensitive, and two nulls count as equal, so no event
                // is raised.
                if (string.Equals(fileCabinetId, value, StringComparison.Ordinal)) return;
                fileCabinetId = value;
                OnPropertyChanged(nameof(FileCabinetId));
            }
        }

        private string title;
        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private byte[] thumbnail;
        public byte[] Thumbnail
        {
            get => thumbnail;
            set
            {
                // Equals on arrays compares references: a new array with the same bytes still
                // raises the event, while changing the same array in place does not.
                if (Equals(thumbnail, value)) return;
                thumbnail = value;
                OnPropertyChanged(nameof(Thumbnail));
            }
        }
    }
}

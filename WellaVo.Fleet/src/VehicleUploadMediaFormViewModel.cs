/*
 * Collects images picked from disk and YouTube links for one vehicle, and adds them to the data
 * context as VehicleMedia rows. InitModel reads the vehicle, an optional byte dictionary and an
 * optional main flag from Parameters. The open-file and add commands then fill Images and Videos.
 * SaveChanges gives those rows their main, expose and position values, copies each image's
 * original bytes into the dictionary, and adds both collections to the context. The IsMain and
 * IsExpose setters keep the two flags from both being true, and SelectedVideoIndex decides whether
 * Delete can run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Forms;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WPFLocalizeExtension.Extensions;
using System.Linq;

namespace WellaVo.Fleet
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
	public class VehicleUploadMediaFormViewModel : FormViewModelBase<VehicleMedia>
	{
        #region Variables

        /// <summary>
        /// Vehicle taken from Parameters[0]. Every new media row is attached to it, and it scopes
        /// the position counts.
        /// </summary>
        private Vehicle vehicle;
        /// <summary>
        /// Caller-supplied dictionary from Parameters[1]. SaveChanges adds one entry per image to
        /// it, keyed by blob name, holding the original file bytes.
        /// </summary>
        private Dictionary<string, byte[]> imagesForUpload;
        /// <summary>
        /// Backing fields. They are written through SetProperty in the IsExpose and IsMain setters
        /// so that the cross-flag rules run.
        /// </summary>
        private bool isExpose;
        private bool isMain;
        /// <summary>
        /// -1 means no video is selected, which keeps Delete disabled.
        /// </summary>
        private int selectedVideoIndex;

        #endregion

        #region Commands

        private DelegateCommand openFileCommand;
        /// <summary>
        /// Represents the Open File command.
        /// </summary>
		public DelegateCommand OpenFileCommand
		{
            get
            {
                return openFileCommand;
            }
			set
			{
				if (Equals(openFileCommand, value))
				{
					return;
				}

				openFileCommand = value;

				OnPropertyChanged("OpenFileCommand");
			}
		}
        private DelegateCommand addCommand;
        /// <summary>
        /// Represents the Add command.
        /// </summary>
		public DelegateCommand AddCommand
		{
            get
            {
                return addCommand;
            }
			set
			{
				if (Equals(addCommand, value))
				{
					return;
				}

				addCommand = value;

				OnPropertyChanged("AddCommand");
			}
		}
        private DelegateCommand<VehicleMedia> openLinkCommnad;
        /// <summary>
        /// Represents the OpenLink command.
        /// </summary>
		public DelegateCommand<VehicleMedia> OpenLinkCommnad
		{
            get
            {
                return openLinkCommnad;
            }
			set
			{
				if (Equals(openLinkCommnad, value))
				{
					return;
				}

				openLinkCommnad = value;

				OnPropertyChanged("OpenLinkCommnad");
			}
		}
        private DelegateCommand deleteCommand;
        /// <summary>
        /// Represents the Delete command.
        /// </summary>
		public DelegateCommand DeleteCommand
		{
            get
            {
                return deleteCommand;
            }
			set
			{
				if (Equals(deleteCommand, value))
				{
					return;
				}

				deleteCommand = value;

				OnPropertyChanged("DeleteCommand");
			}
		}

        #endregion

        #region Properties

        private string selectedFilePath;
        public string SelectedFilePath
        {
            get
            {
                return selectedFilePath;
            }
            set
            {
                if (string.Equals(selectedFilePath, value, StringComparison.Ordinal))
                {
                    return;
                }
                selectedFilePath = value;
                OnPropertyChanged("SelectedFilePath");
            }
        }
        private string noImageText;
        public string NoImageText
        {
            get
            {
                return noImageText;
            }
            set
            {
                if (string.Equals(noImageText, value, StringComparison.Ordinal))
                {
                    return;
                }
                noImageText = value;
                OnPropertyChanged("NoImageText");
            }
        }
        private AzureBlobStorageClient blobClient;
        public AzureBlobStorageClient BlobClient
        {
            get
            {
                return blobClient;
            }
            set
            {
                if (Equals(blobClient, value))
                {
                    return;
                }
                blobClient = value;
                OnPropertyChanged("BlobClient");
            }
        }
        private ObservableCollection<VehicleMedia> images;
        public ObservableCollection<VehicleMedia> Images
        {
            get
            {
                return images;
            }
            set
            {
                if (Equals(images, value)) { return; }
                images = value;
                OnPropertyChanged("Images");
            }
        }
        private ObservableCollection<VehicleMedia> videos;
        public ObservableCollection<VehicleMedia> Videos
        {
            get
            {
                return videos;
            }
            set
            {
                if (Equals(videos, value)) { return; }
                videos = value;
                OnPropertyChanged("Videos");
            }
        }
        private bool isUploadVideo;
        public bool IsUploadVideo
        {
            get
            {
                return isUploadVideo;
            }
            set
            {
                if (isUploadVideo == value) { return; }
                isUploadVideo = value;
                OnPropertyChanged("IsUploadVideo");
            }
        }

        /// <summary>
        /// Each change raises CanExecuteChanged, so the Delete command re-evaluates
        /// CanExecuteDeleteCommand. DeleteCommand must therefore exist before this setter is used.
        /// </summary>
        public int SelectedVideoIndex
        {
            get
            {
                return selectedVideoIndex;
            }
            set
            {
                if (selectedVideoIndex == value) { return; }
                SetProperty(ref selectedVideoIndex, value, "SelectedVideoIndex");
                DeleteCommand.RaiseCanExecuteChanged();
            }
        }
        private string url;
        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                if (string.Equals(url, value, StringComparison.Ordinal))
                {
                    return;
                }
                url = value;
                OnPropertyChanged("Url");
            }
        }
        /// <summary>
        /// Reads and writes the image bytes of EditObject. Setting a non-null value also turns
        /// DisplayLogo on.
        /// </summary>
        public byte[] Image
        {
            get
            {
                return EditObject.Image;
            }
            set
            {
                if (Equals(Image, value))
                {
                    return;
                }
                EditObject.Image = value;
                DisplayLogo = value != null;
                OnPropertyChanged(() => Image);
                OnPropertyChanged(() => DisplayLogo);
                OnPropertyChanged("Image");
            }
        }

        private string fileSizeText;
        public string FileSizeText
        {
            get
            {
                return fileSizeText;
            }
            set
            {
                if (string.Equals(fileSizeText, value, StringComparison.Ordinal))
                {
                    return;
                }
                fileSizeText = value;
                OnPropertyChanged("FileSizeText");
            }
        }
        private bool displayLogo;
        public bool DisplayLogo
        {
            get
            {
                return displayLogo;
            }
            set
            {
                if (displayLogo == value)
                {
                    return;
                }
                displayLogo = value;
                OnPropertyChanged("DisplayLogo");
            }
        }
        public bool IsMain
        {
            get
            {
                return isMain;
            }
            set
            {
                if (isMain == value) { return; }
                SetProperty(ref isMain, value, "IsMain");
                // Setting the main flag to true clears the expose flag, so an image is never saved
                // as both main and expose.
                if (value)
                {
                    IsExpose = false;
                }
            }
        }

        private bool isMainEnable = true;
        public bool IsMainEnable
        {
            get
            {
                return isMainEnable;
            }
            set
            {
                if (isMainEnable == value)
                {
                    return;
                }
                isMainEnable = value;
                OnPropertyChanged("IsMainEnable");
            }
        }

        public bool IsExpose
        {
            get
            {
                return isExpose;
            }
            set
            {
                if (isExpose == value) { return; }
                SetProperty(ref isExpose, value, "IsExpose");
                // Exposed media can't be main, so the main option is turned off and disabled. When
                // expose is cleared, main is offered again only while fewer than two images are
                // selected, matching the multi-file rule in OnOpenFileCommand.
                if (value)
                {
                    IsMainEnable = false;
                    IsMain = false;
                }
                else
                {
                    IsMainEnable = Images.Count < 2;
                }
            }
        }

        #endregion

        #region Constructor

        public VehicleUploadMediaFormViewModel()
        {
            OpenFileCommand = new DelegateCommand(OnOpenFileCommand);
            NoImageText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoImageText");
            Images = new ObservableCollection<VehicleMedia>();
            Videos = new ObservableCollection<VehicleMedia>();
            AddCommand = new DelegateCommand(OnAddCommand);
            OpenLinkCommnad = new DelegateCommand<VehicleMedia>(OnOpenLinkCommnad);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, CanExecuteDeleteCommand);
            // The field is set directly instead of through the property, so no CanExecuteChanged
            // is raised while the view model is still being built.
            selectedVideoIndex = -1;
        }

        #endregion

        #region Methods

        public override void InitModel()
        {
            // Parameters[0] must be a Vehicle. The second and third entries are optional and are
            // read only when present.
            vehicle = (Vehicle)Parameters[0];
            if (Parameters.Length >= 2)
            {
                imagesForUpload = (Dictionary<string, byte[]>)Parameters[1];
            }
            if (Parameters.Length >= 3)
            {
                // Going through the IsMain setter means a true value also clears IsExpose.
                IsMain = (bool)Parameters[2];
            }
            if (DataAction == DataAction.New)
            {
                EditObject = new VehicleMedia();
                EditObject.Vehicle = vehicle;
                EditObject.VehicleId = vehicle.Id;
            }
            if (EditObject.FileSize != null)
            {
                // The stored FileSize value is inserted as it is, followed by the text "MB".
                FileSizeText = String.Format("{0} MB", EditObject.FileSize.Value);
            }
        }
        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.New:

                    // This is a query against the store for the vehicle's current main media. It
                    // is used later to demote that media when a new single image becomes main.
                    var mainMedia = DbContext.VehicleMedia.FirstOrDefault(x => x.IsMain && x.VehicleId == EditObject.VehicleId);

                    // Position counts only entities already tracked in Local, not the database.
                    // Non-main images of this vehicle with the same expose state are counted, and
                    // one is added. For example, 3 tracked non-expose images give position 4. A
                    // main image skips both counts and ends at 2.
                    var position = 1;
                    if (isExpose)
                    {
                        position = DbContext.VehicleMedia.Local.Where(x => !x.IsMain && x.IsImage && x.IsExpose
                            && (x.Vehicle == vehicle || x.VehicleId == vehicle.Id)).ToList().Count;
                    }
                    else if (!IsMain)
                    {
                        position = DbContext.VehicleMedia.Local.Where(x => !x.IsMain && x.IsImage && !x.IsExpose
                            && (x.Vehicle == vehicle || x.VehicleId == vehicle.Id)).ToList().Count;
                    }
                    position += 1;
                    // Several images are never main: each one gets the shared expose flag and a
                    // consecutive position. Starting from 4, three images get positions 4, 5 and
                    // 6.
                    if (Images.Count > 1)
                    {
                        foreach (var image in Images)
                        {
                            image.IsExpose = IsExpose;
                            image.IsMain = false;
                            image.Position = position;
                            // BlobName is a fresh GUID plus the file extension, so each image adds
                            // its own key.
                            imagesForUpload.Add(image.BlobName, image.OriginalImage);
                            position++;
                        }
                    }
                    else if (Images.Count == 1)
                    {
                        Images[0].IsMain = IsMain;
                        Images[0].IsExpose = IsExpose;
                        imagesForUpload.Add(Images[0].BlobName, Images[0].OriginalImage);
                        // A single main image keeps whatever Position it already had. Only
                        // non-main images take the computed value.
                        if (!isMain)
                        {
                            Images[0].Position = position;
                        }
                        // When the new image becomes main, the previous main media stops being
                        // main. It is moved to a position equal to the count of tracked non-main,
                        // non-expose images of the vehicle. With 3 such images, its position is 3.
                        if (Images[0].IsMain && mainMedia != null)
                        {
                            var existMainPosition = DbContext.VehicleMedia.Local.Where(x => !x.IsMain && x.IsImage && !x.IsExpose
                                && (x.Vehicle == vehicle || x.VehicleId == vehicle.Id)).ToList().Count;
                            mainMedia.IsMain = false;
                            mainMedia.Position = existMainPosition;
                        }
                    }
                    if (Images.Count > 0)
                    {
                        // AddRange marks every image and video as Added in the context. This
                        // method does not call base.SaveChanges, and it only sets DialogResult to
                        // true afterwards.
                        DbContext.VehicleMedia.AddRange(Images);
                    }
                    if (Videos.Count > 0)
                    {
                        DbContext.VehicleMedia.AddRange(Videos);
                    }
                    break;
                case DataAction.Delete:
                    break;
            }
            DialogResult = true;
        }
        protected override bool IsModelValid()
        {
            // The form is valid only if at least one image or video exists and every one of them
            // passes entity validation. Checking stops at the first failure.
            if ((Images == null || Images.Count == 0) && (Videos == null || Videos.Count == 0))
            {
                return false;
            }
            if (Images != null && Images.Count > 0)
            {
                foreach (var entity in Images)
                {
                    var validationResult = DbContext.Entry(entity).GetValidationResult();
                    if (!validationResult.IsValid)
                    {
                        return false;
                    }
                }
            }
            if (Videos != null && Videos.Count > 0)
            {
                foreach (var entity in Videos)
                {
                    var validationResult = DbContext.Entry(entity).GetValidationResult();
                    if (!validationResult.IsValid)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void OnOpenFileCommand()
        {
            OpenFileDialog openFileDialal = new OpenFileDialog();
            openFileDialal.Multiselect = true;
            openFileDialal.Filter = "Image Files(*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;)|*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;";
            // Confirming the dialog replaces the current selection entirely, starting from an
            // empty Images list. Cancelling leaves everything as it was.
            if (openFileDialal.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Images.Clear();
                var fileSize = 0L;
                StringBuilder builder = new StringBuilder();
                var fileList = openFileDialal.FileNames;
                // Picking several files forces the main option off and disables it, because
                // SaveChanges never marks one of several images as main.
                if (fileList.Length > 1)
                {
                    IsMainEnable = false;
                    IsMain = false;
                }
                else
                {
                    IsMainEnable = true;
                }
                for (int i = 0; i < fileList.Length; i++)
                {
                    var fileName = fileList[i];
                    var file = new FileInfo(fileName);
                    // Assigning through Image also writes into EditObject.Image and turns
                    // DisplayLogo on. After the loop, EditObject holds the bytes of the last file.
                    Image = File.ReadAllBytes(fileName);
                    var contentType = MimeMapping.GetMimeMapping(fileName);

                    var image = new VehicleMedia
                    {
                        Filename = Path.GetFileName(fileName),
                        UploadDate = DateTime.Now,
                        FileSize = file.Length,
                        ContentType = contentType,
                        BlobName = Guid.NewGuid() + Path.GetExtension(fileName),
                        Vehicle = vehicle,
                        VehicleId = vehicle.Id,
                        OriginalImage = Image,
                        Image = VehicleReportImageHelper.ResizePictureAndConvertToJPG(Image, "image/jpeg", 0.7m, 50),
                        FilePath = fileName,
                        IsImage = true
                };
                    builder.AppendFormat(" \"{0}'", image.Filename);
                    Images.Add(image);

                    // fileSize is a running total in bytes across the selected files, and
                    // FileSizeText shows that total in readable form after each file.
                    fileSize += image.FileSize.Value;
                    if (fileList.Length == 1)
                    { SelectedFilePath = fileList[0]; }
                    else
                    {
                        // For one file the full path is shown. For several files the display is
                        // the built-up list of file names, with outer spaces trimmed.
                        SelectedFilePath = builder.ToString().Trim(new char[] { ' ' });
                    }
                    FileSizeText = FileSizeHelper.GetReadableFileSize(fileSize);
                }
                OnPropertyChanged(() => IsMainEnable);
                OnPropertyChanged(() => FileSizeText);
                OnPropertyChanged(() => SelectedFilePath);
                OnPropertyChanged(() => Images);
            }
        }

        private void OnAddCommand()
        {
            if (String.IsNullOrWhiteSpace(Url))
            { return; }
            var match = Regex.Match(Url, @"^.*(youtu.be\/|v\/|e\/|u\/\w+\/|embed\/|v=)([^#\&\?]*).*", RegexOptions.IgnoreCase);
            if (!match.Success || match.Groups.Count < 3)
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NotYoutubeLinkMessage"));
                return;
            }
            // A video row keeps the full link in Filename and has a zero FileSize. IsImage is
            // false, which keeps it out of the image position counts in SaveChanges.
            var video = new VehicleMedia
            {
                Filename = Url,
                UploadDate = DateTime.Now,
                FileSize = 0,
                ContentType = "Youtube-Video",
                BlobName = match.Groups[2].Value,
                Vehicle = vehicle,
                VehicleId = vehicle.Id,
                IsImage = false
            };
            Videos.Add(video);
            OnPropertyChanged(() => Videos);
            // Clearing Url empties the input, ready for the next link.
            Url = null;
        }

        private void OnDeleteCommand()
        {
            if (SelectedVideoIndex < 0)
            { return; }
            // Setting the index back to -1 through the property clears the selection and disables
            // Delete again.
            Videos.RemoveAt(SelectedVideoIndex);
            SelectedVideoIndex = -1;
        }

        private void OnOpenLinkCommnad(VehicleMedia obj)
        {
            // Filename holds the link for videos, so Process.Start passes it to the shell's
            // default handler.
            System.Diagnostics.Process.Start(obj.Filename);
        }

        private bool CanExecuteDeleteCommand()
        {
            return SelectedVideoIndex >= 0;
        }
	    #endregion
	}
}

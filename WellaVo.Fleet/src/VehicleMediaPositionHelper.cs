/*
 * Keeps the Position numbers of a vehicle's media consistent. A move swaps positions with a
 * neighbour and returns a copy sorted by position. A delete renumbers the later photos in the same
 * group, either the expose images or the other non-main images. Making a photo main clears its
 * position and gives the old main a slot. Making a photo expose gives it the next free slot in the
 * other group. Groups are counted from the context's Local cache, matched to the vehicle by id or,
 * while it is unsaved, by reference.
 */
using System;
using WellaVo.Data.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;

namespace WellaVo.Fleet
{
    public class VehicleMediaPositionHelper
    {

        public static void OnMoveRightVehicleMedia(VehicleMedia currentObject, WellaVoDbContext context, ObservableCollection<VehicleMedia> mediaData, out ObservableCollection<VehicleMedia> orderedList)
        {
            orderedList = null;
            // A missing item gives -1, and the last item cannot move right; both return with
            // orderedList still null, which the caller must handle.
            int index = mediaData.IndexOf(currentObject);
            if (index < 0) return;
            if (mediaData.Count == index + 1) return;
            int? curretPosition = currentObject.Position;
            // Only the Position values are swapped, not the order of mediaData. Example: positions
            // 1,2,3 with index 0 moved right become 2,1,3, so the sorted copy puts the former
            // second item first. OrderBy sorts null positions first.
            currentObject.Position = mediaData[index + 1].Position;
            mediaData[index + 1].Position = curretPosition;
            if (currentObject.IsExpose)
            {
                orderedList = new ObservableCollection<VehicleMedia>(mediaData.OrderBy(x => x.Position).ToList());
            }
            else
            {
                orderedList = new ObservableCollection<VehicleMedia>(mediaData.OrderBy(x => x.Position).ToList()); ;
            }
        }

        public static void OnMoveLeftVehicleMedia(VehicleMedia currentObject, WellaVoDbContext context, ObservableCollection<VehicleMedia> mediaData, out ObservableCollection<VehicleMedia> orderedList)
        {
            orderedList = null;

            int index = mediaData.IndexOf(currentObject);
            // Index 0 (first) or -1 (absent) leaves orderedList null.
            if (index <= 0) return;

            int? curretPosition = currentObject.Position;
            currentObject.Position = mediaData[index - 1].Position;
            mediaData[index - 1].Position = curretPosition;
            if (currentObject.IsExpose)
            {
                orderedList = new ObservableCollection<VehicleMedia>(mediaData.OrderBy(x => x.Position).ToList());
            }
            else
            {
                orderedList = new ObservableCollection<VehicleMedia>(mediaData.OrderBy(x => x.Position).ToList());
            }
        }


        public static void OnDeleteVehicelMedia(VehicleMedia currentObject, WellaVoDbContext context, Vehicle editObject)
        {
            var index = -1;
            // A photo with no position, which is the case for the main photo, needs no renumbering.
            if (!currentObject.Position.HasValue) return;
            // The deleted photo's position becomes the new position of the photo that follows it.
            int i = currentObject.Position.Value;

            if (currentObject.IsExpose && currentObject.IsImage)
            {
                // A saved vehicle is matched by VehicleId; an unsaved one with Id 0 is matched
                // through its navigation reference.
                var exposeImages = context.VehicleMedia.Local.Where(x => x.IsExpose && x.IsImage && (x.VehicleId == editObject.Id || (editObject.Id == 0 && x.Vehicle == editObject)))
                    .OrderBy(x => x.Position).ToList();
                index = exposeImages.IndexOf(currentObject);
                // A deleted last item has nothing after it, so nothing is renumbered.
                if (index >= 0 && exposeImages.Count > 1 && index != exposeImages.Count - 1)
                {
                    ReorderPosition(exposeImages, index, i);
                }
            }


            else if (!(currentObject.IsExpose || currentObject.IsMain) && currentObject.IsImage)
            {
                var nonExposeImages = context.VehicleMedia.Local.Where(x => !x.IsExpose && x.IsImage && !x.IsMain &&
                                                                        (x.VehicleId == editObject.Id || (editObject.Id == 0 && x.Vehicle == editObject)))
                   .OrderBy(x => x.Position).ToList();
                index = nonExposeImages.IndexOf(currentObject);
                if (index >= 0 && nonExposeImages.Count > 1 && index != nonExposeImages.Count - 1)
                {
                    ReorderPosition(nonExposeImages, index, i);
                }
            }
        }

        /// <summary>
        /// The flag and counts describe the state before the change. When the new main came from
        /// the expose group, the old main goes to the end of the non-expose group: with
        /// nonExposeCout 4 it gets 5. Otherwise it takes the new main's former position, so the two
        /// swap places.
        /// </summary>
        public static void OnMakeMainVehicleMedia(VehicleMedia currentMain, VehicleMedia newMain, bool isNewMainWasExpose, int exposeCount, int nonExposeCout)
        {
            if (currentMain != null)
            {
                currentMain.IsMain = false;
                if (isNewMainWasExpose && exposeCount == 1)
                {
                    currentMain.Position = nonExposeCout + 1;
                }
                else
                {
                    currentMain.Position = isNewMainWasExpose ? (nonExposeCout + 1) : newMain.Position;
                }
            }
            // The main photo carries no position, which is why a delete returns early for it.
            newMain.Position = null;
        }


        public static void OnMakeExposeVehicleMedia(VehicleMedia obj, Vehicle editObject, WellaVoDbContext context)
        {
            // Both counts leave out the main photo and media that are not images.
            var maxExpose = context.VehicleMedia.Local.Where(x => !x.IsMain && x.IsImage && x.IsExpose
                                    && (x.Vehicle == editObject || x.VehicleId == editObject.Id)).ToList().Count;
            var maxNonExpose = context.VehicleMedia.Local.Where(x => !x.IsMain && x.IsImage && x.IsExpose == false
                                    && (x.Vehicle == editObject || x.VehicleId == editObject.Id)).ToList().Count;
            // A photo whose IsExpose is true is placed one past the non-expose count; otherwise it
            // is placed one past the expose count. Example: with 3 expose images, a non-expose
            // photo gets position 4.
            if (obj.IsExpose)
                obj.Position = maxNonExpose + 1;
            else
                obj.Position = maxExpose + 1;
        }

        /// <summary>
        /// Every item after index gets consecutive numbers starting at position. Example: positions
        /// 1,2,3,4, deleting index 1 at position 2 gives the last two items 2 and 3; the deleted
        /// item stays in the list.
        /// </summary>
        public static void ReorderPosition(List<VehicleMedia> media, int index, int position)
        {
            for (int i = index + 1; i < media.Count; i++)
            {
                media[i].Position = position;
                position++;
            }
        }
    }
}

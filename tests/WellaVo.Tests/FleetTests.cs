/*
 * Tests the fleet module. The photo position helpers move a photo, make a photo main and close
 * gaps. The vehicle form stores the chosen model and keeps the gallery and exposé selections
 * apart. Other tests cover the telematics map's query, the settings history, moving a number plate
 * and the address chooser. The static constructor runs DataTests' setup first, so building a
 * context never connects to a server.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using WellaVo.Data.Models;
    using WellaVo.Fleet;
    using WellaVo.Infrastructure;
    using Xunit;

    public class FleetTests
    {
        static FleetTests()
        {
            // DataTests fixes EF's provider manifest token, so the map's context never connects.
            RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
        }

        /// <summary>
        /// Id equals Position, so after a move the Ids show the new order and the Positions show
        /// that the slots were renumbered.
        /// </summary>
        private static ObservableCollection<VehicleMedia> Photos(params int[] positions)
        {
            return new ObservableCollection<VehicleMedia>(positions.Select(p => new VehicleMedia { Id = p, Position = p, IsImage = true }));
        }

        [Fact]
        public void MovingAPhotoSwapsItsPositionWithItsNeighbourAndStopsAtTheEnds()
        {
            var photos = Photos(1, 2, 3);

            // Moving the first photo right swaps it with the second, giving Ids 2, 1, 3. Positions
            // read 1, 2, 3 again because the two photos swapped their numbers.
            VehiclePhotosMoved(photos, photos[0], right: true, out var ordered);
            Assert.Equal(new[] { 2, 1, 3 }, ordered.Select(x => x.Id));
            Assert.Equal(new int?[] { 1, 2, 3 }, ordered.Select(x => x.Position));

            // Moving the last photo, Id 3, to the left swaps it with Id 1, giving 2, 3, 1.
            VehiclePhotosMoved(ordered, ordered[2], right: false, out var back);
            Assert.Equal(new[] { 2, 3, 1 }, back.Select(x => x.Id));

            // The last photo has no right neighbour and the first has no left one, so both helpers
            // hand back null and not a list.
            VehiclePhotosMoved(back, back[2], right: true, out var pastTheEnd);
            VehiclePhotosMoved(back, back[0], right: false, out var beforeTheStart);
            Assert.Null(pastTheEnd);
            Assert.Null(beforeTheStart);
        }

        /// <summary>
        /// Picks the left or right helper for the test. The second argument is passed as null on
        /// both paths.
        /// </summary>
        private static void VehiclePhotosMoved(ObservableCollection<VehicleMedia> photos, VehicleMedia photo, bool right, out ObservableCollection<VehicleMedia> ordered)
        {
            if (right)
            {
                VehicleMediaPositionHelper.OnMoveRightVehicleMedia(photo, null, photos, out ordered);
            }
            else
            {
                VehicleMediaPositionHelper.OnMoveLeftVehicleMedia(photo, null, photos, out ordered);
            }
        }

        [Fact]
        public void ANewMainPhotoLeavesItsSlotToTheFormerMainOrSendsItBehindTheOtherPhotos()
        {
            var formerMain = new VehicleMedia { IsMain = true };
            var newMain = new VehicleMedia { Position = 2 };
            // With the false flag, the former main loses IsMain and takes the new main's old
            // position 2, and the new main's Position is cleared.
            VehicleMediaPositionHelper.OnMakeMainVehicleMedia(formerMain, newMain, false, 0, 3);
            Assert.False(formerMain.IsMain);
            Assert.Equal(2, formerMain.Position);
            Assert.Null(newMain.Position);

            // The only exposé photo becomes main: the former main goes after the 3 other photos.
            formerMain = new VehicleMedia { IsMain = true };
            VehicleMediaPositionHelper.OnMakeMainVehicleMedia(formerMain, new VehicleMedia { Position = 1, IsExpose = true }, true, 1, 3);
            Assert.Equal(4, formerMain.Position);

            // The photos after a removed one close the gap.
            var photos = Photos(1, 2, 4, 5).ToList();
            // Positions 1, 2, 4, 5 have a gap at 3. The photos at 4 and 5 drop to 3 and 4.
            VehicleMediaPositionHelper.ReorderPosition(photos, 1, 3);
            Assert.Equal(new int?[] { 1, 2, 3, 4 }, photos.Select(x => x.Position));
        }

        [Fact]
        public void AModelChosenOnTheVehicleFormIsStoredOnTheVehicle()
        {
            var form = new CarFormViewModel { EditObject = new Vehicle() };
            // Choosing a model on the form copies its Id, 7, into the vehicle's ModelId.
            form.VehicleModel = new VehicleModel { Id = 7 };
            Assert.Equal(7, form.EditObject.ModelId);
        }

        [Fact]
        public void APictureChosenInTheGalleryOrTheExposeListIsTheOneItsMenuActsOn()
        {
            var form = new CarFormViewModel();
            var exposed = new VehicleMedia { Id = 1, IsExpose = true };
            var picture = new VehicleMedia { Id = 2 };

            form.SelectedExposeMediaData = exposed;
            // Choosing an exposé photo makes it the only item in the exposé selection.
            Assert.Equal(new[] { exposed }, form.SelectedExposeMediaItems);

            form.SelectedMediaData = picture;
            Assert.Equal(new[] { picture }, form.SelectedMediaItems);
            // A later choice in the gallery empties the exposé selection, so the menu acts on one
            // picture only.
            Assert.Empty(form.SelectedExposeMediaItems);
        }

        [Fact]
        public void TheTelematicsMapOpensOnTheFourSourcesItsRibbonStartsWithChecked()
        {
            // This context records SQL commands, which the cast below reads. GetData is private
            // and static, so it is reached through reflection.
            var context = new ServicesDoneTests.ServicesContext();
            var getData = typeof(MapAssetItemAction).GetMethod("GetData", BindingFlags.NonPublic | BindingFlags.Static);

            // MapPane's first load asks for TelematicsProvider.Omnitracs.
            Assert.Empty((IEnumerable<LocationDataInfo>)getData.Invoke(null, new object[] { TelematicsProvider.Omnitracs, context }));
            // Even with Omnitracs passed in, exactly one query is sent, and it asks for all four
            // sources at once through ORed conditions.
            Assert.Equal(
                "select * from LocationDataInfo where (CashDeskId is not null) OR (Provider = 8 and TelematicsDeviceId is not null) OR (Provider = 2 and TelematicsDeviceId is not null) OR (TransAmId is not null)",
                ((ServicesDoneTests.ServicesConnection)context.Database.Connection).Commands.Single());
        }

        [Fact]
        public void SteppingThroughAVehiclesSettingsHistoryShowsEachRecordAndLeavesTheCurrentSettingAsItIs()
        {
            var current = new VehicleSetting { TelematicProvider = (int)TelematicsProvider.Idem };
            var form = new VehicleSettingsFormViewModel { DataAction = DataAction.Display, EditObject = current };

            // "<" shows the previous record as Settings.
            form.Settings = new VehicleSetting { TelematicProvider = (int)TelematicsProvider.Styletronic };
            // Giving the form another record as Settings shows that record's provider, while the
            // current setting keeps Idem.
            Assert.Equal((int)TelematicsProvider.Styletronic, form.TelematicProvider);
            Assert.Equal((int)TelematicsProvider.Idem, current.TelematicProvider);
        }

        [Fact]
        public void MovingAPlateToAnotherVehicleEndsTheOldAssignmentAndOpensANewOne()
        {
            using (var context = new WellaVoDbContext("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True"))
            {
                // In-memory sets keep every Add, so the test can read the rows back through Local.
                context.NumberPlate = new MemorySet<NumberPlate>();
                context.VehicleNumberPlate = new MemorySet<VehicleNumberPlate>();
                context.NumberPlate.Add(new NumberPlate { Id = 5, Number = "W-123" });
                var old = new VehicleNumberPlate { Id = 1, NumberPlateId = 5, VehicleId = 8, FromDate = new DateTime(2020, 1, 2) };
                context.VehicleNumberPlate.Add(old);
                // The parameter 5 matches the plate's Id, and the form opens on vehicle 8, which
                // holds the plate now.
                var form = new MovePlateFormViewModel { DbContext = context, EditObject = new VehicleInfoDetail { Id = 8 }, DataAction = DataAction.Update, Parameters = new object[] { 5 } };
                form.InitModel();

                form.CurrentVehicle = new VehicleInfoDetail { Id = 9 };
                // Saving with vehicle 9 chosen keeps the old row on vehicle 8 and ends it
                // yesterday, then opens a row for vehicle 9 from today. The two periods never
                // overlap.
                form.SaveChanges();

                Assert.Equal(8, old.VehicleId);
                Assert.Equal(DateTime.Today.AddDays(-1), old.ThruDate);
                // Single also proves that exactly one assignment is still open, with a null
                // ThruDate.
                var moved = context.VehicleNumberPlate.Local.Single(x => x.ThruDate == null);
                Assert.Equal(9, moved.VehicleId);
                Assert.Equal(DateTime.Today, moved.FromDate);
            }
        }

        [Fact]
        public void TheAddressChooserOffersTheGeocodingResultsTheRouteFormHandsItAsAList()
        {
            var results = new List<ApiAddress>
            {
                new ApiAddress { Address = "Hauptstrasse 1", City = "Wien" },
                new ApiAddress { Address = "Hauptstrasse 1", City = "Graz" }
            };
            // The geocoding results are passed as the only parameter, which InitModel reads into
            // Addresses.
            var chooser = new AddressChooseViewModel { Parameters = new object[] { results } };
            chooser.InitModel();
            Assert.Equal(2, chooser.Addresses.Count);

            chooser.SelectedIndex = 1;
            chooser.SaveChanges();
            // Assert.Same requires the chooser to return the very object at index 1, not a copy.
            Assert.Same(results[1], chooser.ReturnValue);
        }
    }
}

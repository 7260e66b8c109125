/*
 * Runs the warehouse wizard and the contract-position, stock-take-sheet and transport form view
 * models through their steps, commands and saves, then checks the state that results.
 * Database-backed tests use one of two private contexts, each of which replaces its entity sets
 * with in-memory MemorySet instances in its constructor. TransportContext holds contract
 * positions, parcels and loading points. UnsavableContext extends the import tests' context, adds
 * stock-take sets and makes every SaveChanges throw. Each context's static constructor first
 * forces another test class's static constructor to run, so that setup is in place before any
 * context is built.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Transport;
    using WellaVo.Warehouse;
    using Xunit;

    public class TransportWarehouseTests
    {
        [Fact]
        public void WarehouseWizardBuildsEveryCellOfItsAislesBaysAndHeights()
        {
            var wizard = new WarehouseWizardFormViewModel { DataAction = DataAction.New };
            wizard.EditObject = new Data.Models.Warehouse { Cells = new ObservableCollection<WarehouseCell>() };

            // The first step stays blocked until the warehouse has a name.
            Assert.False(wizard.CanProceedNextStep());
            wizard.EditObject.Name = "Main";
            Assert.True(wizard.CanProceedNextStep());
            wizard.OnNextCommand();

            // The aisle step stays blocked until at least one aisle is added.
            Assert.False(wizard.CanProceedNextStep());
            // " A " must collapse into "A". Two aisles × 2 bays × 3 heights gives the 12 cells
            // asserted below, and a third aisle would give 18.
            foreach (var aisle in new[] { "B", "A", " A " })
            {
                wizard.NewAisle = aisle;
                wizard.AddAisleCommand.Execute();
            }

            wizard.OnNextCommand();
            wizard.BayCount = 2;
            wizard.HeightCount = 3;
            wizard.OnNextCommand();

            // Three successful advances from step 1 reach step 4.
            Assert.Equal(4, wizard.Step);
            Assert.Equal(12, wizard.Cells.Count);
            // "B" was added before "A", yet the first cell is A-1-1, so aisles come out sorted.
            // The last cell, B-2-3, shows that aisle varies slowest and height fastest.
            Assert.Equal("A-1-1 B-2-3", string.Join(" ", new[] { wizard.Cells.First(), wizard.Cells.Last() }.Select(x => x.Aisle + "-" + x.Bay + "-" + x.Height)));
            wizard.OnPreviousCommand();
            Assert.Equal(3, wizard.Step);
        }

        [Fact]
        public void ContractPositionRefusesParcelsCarryingMoreThanThePosition()
        {
            var position = new ContractPositionFormViewModel
            {
                EditObject = new ContractPosition
                {
                    CargoQty = 10.2m,
                    Parcels = new ObservableCollection<Parcel> { new Parcel { CargoQty = 6m }, new Parcel { CargoQty = 4.6m } },
                },
            };

            // The parcels total 6 + 4.6 = 10.6, which exceeds the position's 10.2. Assert.Throws
            // requires exactly Exception, so a derived exception type would fail this test.
            Assert.Throws<Exception>(() => position.SaveCommand.Execute(null));
        }

        [Fact]
        public void AnUnsavedPositionOpensAsHandedInAndMovesOnlyItsOwnParcels()
        {
            var context = new TransportContext();
            // The first position's parcels carry quantities 10 and 11, and the second's carry 20
            // and 21.
            var first = Position(context, 1);
            var second = Position(context, 2);
            var form = new ContractPositionFormViewModel { DbContext = context, EditObject = second, DataAction = DataAction.Update };

            form.InitModel();
            form.SelectedItem = second.Parcels[0];
            // Moving parcel No 1 (20) down swaps it with 21. The first position's parcels, which
            // are in the same Parcel set, must keep Nos 1 and 2.
            form.MoveGridRow("DOWN");

            Assert.Same(second, form.EditObject);
            Assert.Equal(new[] { 21m, 20m }, form.Parcels.Select(x => x.CargoQty));
            Assert.Equal(new[] { 1, 2 }, first.Parcels.Select(x => x.No));
        }

        private static ContractPosition Position(TransportContext context, int no)
        {
            // Each parcel is added both to its position's collection and to the context set, so
            // the navigation and context queries see the same objects.
            var position = new ContractPosition { No = no, CargoQty = 30, Parcels = new ObservableCollection<Parcel>() };
            for (var i = 0; i < 2; i++)
            {
                var parcel = new Parcel { No = i + 1, CargoQty = (no * 10) + i, Position = position };
                position.Parcels.Add(parcel);
                context.Parcel.Add(parcel);
            }

            context.ContractPosition.Add(position);
            return position;
        }

        /// <summary>The program's context with the contract's sets held in memory.</summary>
        private class TransportContext : WellaVoDbContext
        {
            static TransportContext()
            {
                // DataTests fixes EF's provider manifest token, so this context never connects.
                RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
            }

            public TransportContext()
                : base("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True")
            {
                // These assignments run after the base constructor, so these three sets are served
                // from memory and not from the connection string's database.
                this.LoadingPoint = new MemorySet<LoadingPoint>();
                this.ContractPosition = new MemorySet<ContractPosition>();
                this.Parcel = new MemorySet<Parcel>();
            }
        }

        [Fact]
        public void ANewStockTakeSheetWhoseSaveKeepsFailingReportsTheFailure()
        {
            var form = new StockTakeSheetFormViewModel { DbContext = new UnsavableContext(), DataAction = DataAction.New, EditObject = new StockTakeSheet() };

            // The 30-second Wait keeps a save that retries without end from hanging the run.
            // ThrowsAny accepts the InvalidOperationException thrown by UnsavableContext.
            Assert.True(Task.Run(() => Assert.ThrowsAny<Exception>(() => form.SaveChanges())).Wait(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void ASavedStockTakeSheetSwitchedToAnotherWarehouseAndBackListsItsLinesByLineNo()
        {
            var context = new UnsavableContext();
            // Seeds a CompanyId setup entry and a matching company with Id 1.
            context.Setup.Add(new Setup { Name = "CompanyId", Value = "1" });
            context.Company.Add(new Company { Id = 1 });
            var sheet = new StockTakeSheet { Id = 5, WarehouseId = 1, StockTakeSheetLines = new ObservableCollection<StockTakeSheetLine>() };
            context.StockTakeSheet.Add(sheet);
            // The lines are inserted as 2, 1, 3, so the final assertion shows the form orders them
            // by LineNo instead of keeping insertion order.
            foreach (var no in new[] { 2, 1, 3 })
            {
                var line = new StockTakeSheetLine { LineNo = no, StockTakeSheetId = 5, StockSheet = sheet };
                sheet.StockTakeSheetLines.Add(line);
                context.StockTakeSheetLine.Add(line);
            }

            var form = new StockTakeSheetFormViewModel { DbContext = context, DataAction = DataAction.Update, EditObjectId = 5 };
            form.InitModel();
            // Switching away and back must leave the loaded sheet's lines intact and ordered.
            form.WarehouseId = 2;
            form.WarehouseId = 1;

            Assert.Equal(new[] { 1, 2, 3 }, form.EditObject.StockTakeSheetLines.Select(x => x.LineNo));
        }

        /// <summary>The import tests' context with stock-take sheets and their lines; every save fails, as on a lost connection.</summary>
        private class UnsavableContext : InfrastructureTests.ImportContext
        {
            static UnsavableContext()
            {
                RuntimeHelpers.RunClassConstructor(typeof(InfrastructureTests).TypeHandle);
                // A null initializer stops Entity Framework from running a database initializer
                // for this context type.
                Database.SetInitializer<UnsavableContext>(null);
            }

            public UnsavableContext()
            {
                this.StockTakeSheet = new MemorySet<StockTakeSheet>();
                this.StockTakeSheetLine = new MemorySet<StockTakeSheetLine>();
                this.StockTakeLineDetail = new MemorySet<StockTakeLineDetail>();
                // Registers a number series under the WarehouseStockTakeSheet key.
                this.AddNumberSeries("WarehouseStockTakeSheet", "\"PAY\"####");
            }

            public override int SaveChanges()
            {
                // Every save throws, so any path that calls SaveChanges on this context fails.
                throw new InvalidOperationException("The connection to the database was lost.");
            }
        }

        [Fact]
        public void TransportMustEndAfterItStarts()
        {
            var transport = new TransportFormViewModel
            {
                EditObject = new Data.Models.Transport { StartDate = new DateTime(2026, 5, 1), EndDate = new DateTime(2026, 5, 2) },
            };

            // An end equal to the start is invalid, so the end must be strictly later.
            transport.EndDate = new DateTime(2026, 5, 1);
            Assert.False(transport.AreDatesValid);
            transport.EndDate = new DateTime(2026, 5, 4);
            Assert.True(transport.AreDatesValid);
        }
    }
}

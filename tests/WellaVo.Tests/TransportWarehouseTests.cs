namespace WellaVo.Tests
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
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

            Assert.False(wizard.CanProceedNextStep());
            wizard.EditObject.Name = "Main";
            Assert.True(wizard.CanProceedNextStep());
            wizard.OnNextCommand();

            Assert.False(wizard.CanProceedNextStep());
            foreach (var aisle in new[] { "B", "A", " A " })
            {
                wizard.NewAisle = aisle;
                wizard.AddAisleCommand.Execute();
            }

            wizard.OnNextCommand();
            wizard.BayCount = 2;
            wizard.HeightCount = 3;
            wizard.OnNextCommand();

            Assert.Equal(4, wizard.Step);
            Assert.Equal(12, wizard.Cells.Count);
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

            Assert.Throws<Exception>(() => position.SaveCommand.Execute(null));
        }

        [Fact]
        public void TransportMustEndAfterItStarts()
        {
            var transport = new TransportFormViewModel
            {
                EditObject = new Data.Models.Transport { StartDate = new DateTime(2026, 5, 1), EndDate = new DateTime(2026, 5, 2) },
            };

            transport.EndDate = new DateTime(2026, 5, 1);
            Assert.False(transport.AreDatesValid);
            transport.EndDate = new DateTime(2026, 5, 4);
            Assert.True(transport.AreDatesValid);
        }
    }
}

/*
 * Blocks users from starting drags and resizes in the schedule view. When a drop or resize on a
 * CustomBooking completes, it regenerates the booking's iCalendar text and saves its Booking in a
 * new WellaVoDbContext. Other appointments go straight to the base handling.
 */
namespace WellaVo.Infrastructure
{
    using WellaVo.Data.Models;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.ScheduleView;
    using System.Linq;
    using System.Data.Entity;

    public class CustomScheduleViewDragDropBehavior : ScheduleViewDragDropBehavior
    {
        public override bool CanResize(DragDropState state)
        {
            return false;
        }

        public override bool CanStartDrag(DragDropState state)
        {
            return false;
        }

        /// <summary>
        /// UpdateFileContent runs before the save so the stored row carries the new iCalendar text.
        /// The base handler runs only after SaveChanges succeeds.
        /// </summary>
        public override void DragDropCompleted(DragDropState state)
        {
            object o=null;
            if (state.Appointment is CustomBooking)
            {
                ((CustomBooking)state.Appointment).UpdateFileContent();
                o=((CustomBooking)state.Appointment).Booking;
            }

            if (o == null)
            {
                base.DragDropCompleted(state);
                return;
            }
            using (var context = new WellaVoDbContext())
            {
                // Marking the entity Modified attaches it to this new context and flags all of its
                // properties for update.
                context.Entry(o).State = EntityState.Modified;
                context.SaveChanges();
                base.DragDropCompleted(state);
            }
            return;

        }

        public override bool CanStartResize(DragDropState state)
        {
            return false;
        }

        /// <summary>
        /// Commits any pending edit first. The new Start and End come from the first destination
        /// slot, and First throws if there is none. Here base.Resize runs before the save.
        /// </summary>
        public override void Resize(DragDropState state)
        {
            object o=null;
            this.TryCommitEdit(state);
            if (state.Appointment is CustomBooking)
            {
                var customBooking = (state.Appointment as CustomBooking);
               
                customBooking.Start = state.DestinationSlots.First().Start;
                customBooking.End = state.DestinationSlots.First().End;

                customBooking.UpdateFileContent();
                o = customBooking.Booking;
            }
            if (o == null)
            {
                base.Resize(state);
                return;
            }
            using (var context = new WellaVoDbContext())
            {
                base.Resize(state);
                context.Entry(o).State = EntityState.Modified;
                context.SaveChanges();
            }
        }
    }
}

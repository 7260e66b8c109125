// Stands in for Telerik's ScheduleView drag-and-drop behaviour: what a schedule view asks before an
// appointment is dragged or resized, and what it does when the drop or resize is done: the appointment
// takes the times of the slots it was dropped on.
namespace Telerik.Windows.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using Telerik.Windows.Controls.ScheduleView;

    public class ScheduleViewDragDropBehavior
    {
        public virtual bool CanStartDrag(DragDropState state)
        {
            return true;
        }

        public virtual bool CanStartResize(DragDropState state)
        {
            return true;
        }

        public virtual bool CanResize(DragDropState state)
        {
            return state.DestinationSlots.Any();
        }

        /// <summary>
        /// Moves the appointment to the first destination slot, keeping its duration.
        /// </summary>
        public virtual void DragDropCompleted(DragDropState state)
        {
            var appointment = state.Appointment as IAppointment;
            var slot = state.DestinationSlots.FirstOrDefault();
            if (appointment != null && slot != null)
            {
                var duration = appointment.End - appointment.Start;
                appointment.Start = slot.Start;
                appointment.End = slot.Start + duration;
            }
        }

        /// <summary>
        /// Stretches the appointment over the destination slots.
        /// </summary>
        public virtual void Resize(DragDropState state)
        {
            var appointment = state.Appointment as IAppointment;
            if (appointment != null && state.DestinationSlots.Any())
            {
                appointment.Start = state.DestinationSlots.Min(x => x.Start);
                appointment.End = state.DestinationSlots.Max(x => x.End);
            }
        }

        /// <summary>
        /// Appointments are edited in place, so there is no pending edit to commit.
        /// </summary>
        protected bool TryCommitEdit(DragDropState state)
        {
            return state.Appointment != null;
        }
    }

    public class DragDropState
    {
        public DragDropState(object appointment, IEnumerable<Slot> destinationSlots)
        {
            this.Appointment = appointment;
            this.DestinationSlots = destinationSlots;
        }

        public object Appointment { get; }

        public IEnumerable<Slot> DestinationSlots { get; }
    }
}

namespace Telerik.Windows.Controls.ScheduleView
{
    using System;

    public class Slot : IDateSpan
    {
        public Slot(DateTime start, DateTime end)
        {
            this.Start = start;
            this.End = end;
        }

        public DateTime Start { get; }

        public DateTime End { get; }
    }
}

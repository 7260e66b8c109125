/*
 * Builds one mail record per recipient for a booking, serializes each with BinaryFormatter into
 * its own byte array, and sends the whole batch in a single web API call keyed by the booking id.
 * SendOffers and SendNotifaication both queue their work on a background task, pick a localized
 * Created or Updated status, and let the private helpers append to one shared list of byte arrays.
 * A customer record carries a PDF of its offer when an offer exists for that buyer, and is a plain
 * text mail otherwise. Failures in the database and mail steps go to an error box instead of the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.MessageService;
using Stimulsoft.Report;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure.Actions
{
    public class SendOfferAction
    {
        /// <summary>
        /// Returns at once when offers is null or empty, or when customers and teachers are both
        /// null; otherwise it queues the work and returns before any mail is built or sent.
        /// </summary>
        public void SendOffers(List<Offer> offers, List<Company> customers, List<Company> teachers, Booking booking, List<MailDocumentAndReceiver> deletedAttendes, bool isNewBooking)
        {
            if (offers == null || offers.Count == 0 || (customers == null && teachers == null))
            {
                return;
            }

            // The task is not awaited, so the caller learns nothing of the outcome; errors surface
            // only through the error box below.
            Task.Run(() =>
            {
                // The localized status is stamped on each customer and teacher record built here,
                // but not on the deleted-attendee records, which are sent as given.
                var bookingStatus = isNewBooking
                    ? LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Created")
                    : LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Updated");

                try
                {
                    using (var context = new WellaVoDbContext())
                    {
                        // The report template is matched by the name Offer, ignoring case; without
                        // it nothing is sent at all, not even teacher or deleted-attendee notices.
                        var offerReport = context.Report.Where(x => string.Compare(x.Name, "Offer", true) == 0).FirstOrDefault();
                        if (offerReport == null)
                        {
                            return;
                        }

                        // The helpers append to this list in call order: customers, then teachers,
                        // then deleted attendees.
                        var documents = new List<byte[]>();

                        if (booking.NotifyCustomer)
                        {
                            CreateCustomersMailData(offers, customers, offerReport, documents, bookingStatus);
                        }

                        if (booking.NotifyCompany)
                        {
                            CreateFreelancerMailData(teachers, documents, bookingStatus);
                        }

                        if (deletedAttendes != null && deletedAttendes.Count > 0)
                        {
                            AddDeletedAttendees(deletedAttendes, documents);
                        }

                        // The web API is called only when something was added, for example when
                        // both notify flags are off and no attendees were removed.
                        if (documents.Count > 0)
                        {
                            Data.WebApiClient.Instance.SendOfferEmail(booking.Id, documents);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageService.MessageService.ShowErrorBox(ex);
                }
            });
        }

        /// <summary>
        /// Builds the same kind of batch as SendOffers but with no offers, so the report is never
        /// loaded. deletedAttendes is enumerated unconditionally and must not be null; a null list
        /// ends in the error box.
        /// </summary>
        public void SendNotifaication(List<MailDocumentAndReceiver> deletedAttendes, List<Company> customers, List<Company> teachers, Booking booking, bool isNewBooking)
        {
            Task.Run(() =>
            {
                var bookingStatus = isNewBooking
                    ? LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Created")
                    : LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Updated");

                // As in SendOffers, any failure is shown to the user instead of ending the task silently.
                try
                {
                using (var context = new WellaVoDbContext())
                {
                    context.GetDatabaseName();
                    var documents = new List<byte[]>();
                    // Here deleted attendees come first, then teachers, then customers, which is
                    // the reverse of the order in SendOffers.
                    AddDeletedAttendees(deletedAttendes, documents);

                    if (booking.NotifyCompany)
                    {
                        CreateFreelancerMailData(teachers, documents, bookingStatus);
                    }

                    if (booking.NotifyCustomer)
                    {
                        // Null offers and a null report make every customer record a text mail
                        // with no PDF and no document number.
                        CreateCustomersMailData(null, customers, null, documents, bookingStatus);
                    }

                    if (documents.Count > 0)
                    {
                        Data.WebApiClient.Instance.SendOfferEmail(booking.Id, documents);
                    }
                }
                }
                catch (Exception ex)
                {
                    MessageService.MessageService.ShowErrorBox(ex);
                }
            });
        }

        /// <summary>
        /// Appends one serialized text-mail record per teacher, marked as a freelancer and
        /// addressed by the teacher's id. teachers must not be null, since it is enumerated
        /// directly.
        /// </summary>
        private void CreateFreelancerMailData(List<Company> teachers, List<byte[]> documents, string bookingStatus)
        {
            var formatter = new BinaryFormatter();
            foreach (var teacher in teachers)
            {
                // Create a new mail document and receiver (freelancer)
                var teacherDocument = new MailDocumentAndReceiver
                {
                    CompanyReceiverId = teacher.Id,
                    BookingStatus = bookingStatus,
                    EmailType = BookingMailType.Text,
                    IsFreelancer = true
                };

                // Serialisera ner till arrayen
                using (MemoryStream ms = new MemoryStream())
                {
                    // Each record gets its own stream, so every byte array holds exactly one
                    // serialized object.
                    formatter.Serialize(ms, teacherDocument);
                    var bytes = ms.ToArray();
                    documents.Add(bytes);
                }
            }
        }

        /// <summary>
        /// For each customer, the first offer whose BuyerId equals the customer's id is printed
        /// into a PDF. For example, customers 5 and 7 with one offer for buyer 5 give an Offer
        /// record with a PDF for 5 and a Text record for 7.
        /// </summary>
        private void CreateCustomersMailData(List<Offer> offers, List<Company> customers, Report offerReport, List<byte[]> documents, string bookingStatus)
        {
            var formatter = new BinaryFormatter();
            foreach (var customer in customers)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Offer offer = null;
                    byte[] array = null;
                    if (offers != null)
                    {
                        // Only the first matching offer is used when a buyer has several.
                        offer = offers.FirstOrDefault(x => x.BuyerId == customer.Id);
                    }
                    if (offer != null)
                    {
                        // Skriv ut PDF
                        StiReport report = PrintDocumentAction.PrintOffer(offer, offerReport);
                        // Compile and Render must run before ExportDocument, which writes the PDF
                        // bytes into ms.
                        report.Compile();
                        report.Render();
                        report.ExportDocument(StiExportFormat.Pdf, ms);
                        array = ms.ToArray();
                    }

                    // EmailType follows the PDF: Offer when bytes were produced and Text when none
                    // were; DocumentNo stays null without an offer.
                    var mailDocument = new MailDocumentAndReceiver
                    {
                        CompanyReceiverId = customer.Id,
                        DocumentNo = offer?.No,
                        PdfDocument = array,
                        BookingStatus = bookingStatus,
                        EmailType = array == null ? BookingMailType.Text : BookingMailType.Offer
                    };

                    // A second stream is needed because ms already holds the PDF bytes.
                    using (MemoryStream ms2 = new MemoryStream())
                    {
                        formatter.Serialize(ms2, mailDocument);
                        var bytes = ms2.ToArray();
                        documents.Add(bytes);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the caller's prebuilt records unchanged, so they keep whatever status,
        /// receiver and type the caller set.
        /// </summary>
        private void AddDeletedAttendees(List<MailDocumentAndReceiver> deletedAttendes, List<byte[]> documents)
        {
            var formatter = new BinaryFormatter();
            foreach (var deletedAttende in deletedAttendes)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    formatter.Serialize(ms, deletedAttende);
                    var bytes = ms.ToArray();
                    documents.Add(bytes);
                }
            }
        }
    }
}

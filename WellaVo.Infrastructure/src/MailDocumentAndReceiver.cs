namespace WellaVo.Infrastructure
{
    using System;
    using WellaVo.Data;

    /// <summary>
    /// One booking mail that the web API sends: its receiver (a company or an employee), the kind
    /// of mail, and for an offer the offer's number and PDF. Sent serialized.
    /// </summary>
    [Serializable]
    public class MailDocumentAndReceiver
    {
        public int? CompanyReceiverId { get; set; }

        public int? EmployeeReceiverId { get; set; }

        public bool IsFreelancer { get; set; }

        public BookingMailType EmailType { get; set; }

        public string BookingStatus { get; set; }

        public string DocumentNo { get; set; }

        public byte[] PdfDocument { get; set; }
    }
}

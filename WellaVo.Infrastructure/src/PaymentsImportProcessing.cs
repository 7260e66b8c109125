using WellaVo.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Turns spreadsheet rows into Payment entities. Nothing is added to the context unless every
    /// row imported without errors, and the context is not saved here.
    /// </summary>
    public class PaymentsImportProcessing : ImportProcessingBase
    {
        private List<string> creditConstants =new List<string>( new[] { "Credit", "C", "Incoming" });
        private List<string> debitConstants = new List<string>(new[] { "Debit", "D", "Outgoing" });
        public override void ImportData(ImportProcessingParameter parameters)
        {
            var paymentList = new List<Payment>();
            var worksheet = parameters.Sheet;

            // DataStartRowIndex is treated as 1-based, while worksheet cell indexes are 0-based.
            var rowIndex = parameters.Template.DataStartRowIndex - 1;
            // Only constants mapped to a column take part. ColumnIndex is 1-based, so every cell
            // read subtracts one.
            var linkList = parameters.AllColumnConstants.Where(x => x.ColumnIndex > 0).ToList();

            var db = parameters.WellaVoContext;
            var mainCompany = db.GetCurrentCompany();


            var mainCompanyDetail = db.CompanyDetail.First(x => x.CompanyId == mainCompany.Id);

            // Rows already in the ledger are skipped by ReferenceId. Matching ignores case, so
            // "ab1" and "AB1" count as the same payment.
            for (int i = rowIndex; i < worksheet.UsedCellRange.RowCount; i++)
            {
                var referenceIdValConstant = linkList.FirstOrDefault(x => string.Compare("ReferenceId", x.ConstantName, true) == 0);
                string referenceIdValue = null;
                Payment existingPayment = null;
                if (referenceIdValConstant != null)
                {
                    // A blank reference cell disables the duplicate check, and the row is always
                    // imported.
                    referenceIdValue = worksheet.Cells[i, referenceIdValConstant.DbLink.ColumnIndex - 1].GetValue().Value.RawValue;
                    if (!string.IsNullOrEmpty(referenceIdValue))
                    {
                        existingPayment = db.Payment.FirstOrDefault(x => string.Compare(x.ReferenceId, referenceIdValue, true) == 0);
                    }
                    if (existingPayment != null)
                    {
                        //already exists...
                        continue;
                    }
                }

                var payment = new Payment();
                // A payment number is taken for each row before any validation, including rows
                // that later report errors.
                payment.No = WellaVo.Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(true, false, db, "PaymentNo", true);
                payment.SystemEntryDate = DateTime.Now;

                bool isCreditString = false;

                string valString = null;
                double incomingDate = 0;
                string partnerIban = null;
                string debitorIban = null;
                string partnerName = null;
                bool operationSpecified = false;
                string operation = null;

                CompanyDetail debitorCompanyDetail= null;
                CompanyDetail creditorCompanyDetail = null;

                foreach (var importLink in linkList)
                {
                    // Columns are processed in linkList order, so a later column can overwrite
                    // what an earlier one set on the payment.
                    valString = worksheet.Cells[i, importLink.DbLink.ColumnIndex - 1].GetValue().Value.RawValue;
                    switch (importLink.ConstantName)
                    {
                        case "DebitorIban":
                            debitorIban = valString;
                            break;
                        case "PartnerIban":
                            partnerIban = valString;
                            break;
                        case "PartnerName":
                            partnerName = valString;
                            break;
                        case "ReasonForPayment":
                            payment.ReasonForPayment = valString;
                            break;
                        case "Amount":
                            {
                                // An empty amount is recorded as missing here and again as a wrong
                                // data type below, because TryParse also fails on it.
                                if (string.IsNullOrWhiteSpace(valString))
                                {
                                    AddError(i, importLink, ErrorType.MissingData);
                                }
                                decimal convertedAmount;
                                if (decimal.TryParse(valString, out convertedAmount))
                                {
                                    // A negative amount marks the row as outgoing when no
                                    // Operation column is mapped. The stored amounts are always
                                    // non-negative, for example -150.00 becomes 150.00.
                                    isCreditString = convertedAmount < 0;
                                    payment.Amount = Math.Abs(convertedAmount);
                                    payment.UnusedAmount = Math.Abs(convertedAmount);
                                }
                                else
                                {
                                    AddError(i, importLink, ErrorType.WrongDataType);
                                }
                                break;
                            }
                        case "Operation":
                            operation = valString;
                            operationSpecified = true;
                            break;
                        case "DocumentDate":
                            // Excel dates arrive as OLE automation serial numbers, so 43831
                            // becomes a date in early 2020. Anything that is not numeric falls
                            // back to culture-dependent text parsing, and an unparsable value is
                            // left unset without an error.
                            if (!string.IsNullOrWhiteSpace(valString) && double.TryParse(valString, out incomingDate))
                            {
                                payment.DocumentDate = DateTime.FromOADate(incomingDate );
                            }
                            else
                            {
                                DateTime convertedIncomingDate;
                                if (DateTime.TryParse(valString,out convertedIncomingDate ))
                                {
                                    payment.DocumentDate = convertedIncomingDate;
                                }
                            }
                            break;
                        case "ReferenceId":
                            // This uses the value read before the loop, so ReferenceId is only set
                            // when that column is mapped.
                            payment.ReferenceId = referenceIdValue;
                            break;
                        case "CurrencyId":
                            if (!string.IsNullOrWhiteSpace(valString))
                            {
                                // Matches on currency code or name, ignoring case. An unknown
                                // currency leaves CurrencyId null and reports no error.
                                var currency = db.Currency.FirstOrDefault(x => string.Compare(x.Code, valString, true) == 0 || string.Compare(x.Name, valString, true) == 0);
                                payment.CurrencyId = currency?.Id;
                            }
                            break;
                        default:
                            // Inside a switch, continue moves on to the next column, the same as
                            // break would.
                            continue;
                    }
                }

                if (!string.IsNullOrEmpty(debitorIban))
                {
                    // The IBAN lookups compare with case sensitivity, unlike the reference and
                    // currency lookups.
                    var debitorBankAccount = db.CompanyBankAccount.FirstOrDefault(x => string.Compare(x.Iban, debitorIban) == 0);
                    if (debitorBankAccount != null)
                    {
                        debitorCompanyDetail = db.CompanyDetail.FirstOrDefault(x => x.CompanyId == debitorBankAccount.CompanyId);
                    }
                }

                if (!string.IsNullOrWhiteSpace(partnerIban))
                {
                    var creditorCompanyBankAccount = db.CompanyBankAccount.FirstOrDefault(x => string.Compare(x.Iban, partnerIban) == 0);
                    if (creditorCompanyBankAccount != null)
                    {
                        creditorCompanyDetail = db.CompanyDetail.FirstOrDefault(x => x.CompanyId == creditorCompanyBankAccount.CompanyId);
                    }
                }
                // The name fallback runs only when the IBAN gives no company. It accepts the first
                // company whose name contains partnerName, so a short name can match an unrelated
                // company.
                if (creditorCompanyDetail == null && !string.IsNullOrWhiteSpace(partnerName))
                {
                    creditorCompanyDetail = db.CompanyDetail.FirstOrDefault(x => string.Compare(x.Company, partnerName) == 0 || x.Company.Contains(partnerName));
                }

                // An Operation column overrides the sign of the amount entirely. A mapped but
                // empty or unrecognised Operation matches neither branch, so direction, parties
                // and IBANs stay unset.
                bool isCredit = operationSpecified && !string.IsNullOrEmpty(operation) && creditConstants.FirstOrDefault(x => string.Compare(x, operation, true) == 0) != null;
                bool isDebit = operationSpecified && !string.IsNullOrEmpty(operation) && debitConstants.FirstOrDefault(x => string.Compare(x, operation, true) == 0) != null;
                // With no Operation column, a positive or unparsed amount defaults to incoming.
                if (isCredit || (!isCreditString && !operationSpecified))
                {
                    //the counterparty pays the main company
                    payment.DebitorId = creditorCompanyDetail?.CompanyId;
                    string creditor = creditorCompanyDetail?.Company;
                    payment.DebitorIban = partnerIban;
                    payment.DebitorName = creditor ?? partnerName;

                    string debitor = null;
                    if (debitorCompanyDetail == null)
                    {
                        // If the own-side IBAN is unknown, the current company is assumed to be
                        // the receiving party.
                        payment.CreditorId = mainCompanyDetail.CompanyId;
                        debitor = mainCompanyDetail.Company;
                    }
                    else
                    {
                        payment.CreditorId = debitorCompanyDetail.CompanyId;
                        debitor = debitorCompanyDetail.Company;
                    }
                    payment.CreditorIban = debitorIban;
                    payment.CreditorName = debitor;
                    payment.Incoming = true;
                    payment.Outgoing = false;
                    payment.Internal = false;
                }
                else if (isDebit || (isCreditString && !operationSpecified))
                {
                    //the main company pays another company
                    payment.CreditorId = creditorCompanyDetail?.CompanyId;
                    string creditor = creditorCompanyDetail?.Company;
                    payment.CreditorIban = partnerIban;
                    payment.CreditorName = creditor ?? partnerName;

                    string debitor = null;
                    if (debitorCompanyDetail == null)
                    {
                        // If the own-side IBAN is unknown, the current company is assumed to be
                        // the paying party.
                        payment.DebitorId = mainCompanyDetail.CompanyId;
                        debitor = mainCompanyDetail.Company;
                    }
                    else
                    {
                        payment.DebitorId = debitorCompanyDetail.CompanyId;
                        debitor = debitorCompanyDetail.Company;
                    }
                    payment.DebitorIban = debitorIban;
                    payment.DebitorName = debitor;
                    payment.Incoming = false;
                    payment.Outgoing = true;
                    payment.Internal = false;
                }
                // Every imported payment starts unmatched, so the later matching step picks it up.
                payment.MatchingFailed = true;


                paymentList.Add(payment);
            }

            // All-or-nothing: a single row error discards the whole batch.
            if (ErrorList.Count == 0 && paymentList.Count > 0)
            {
                db.Payment.AddRange(paymentList);
            }
        }
    }
}

/*
 * Imports goods and their prices from a spreadsheet into the Entity Framework context, staging new
 * items, price list lines and VAT rates. ImportData first picks the goods price list: it reuses an
 * active list that starts today, copies an older active one through CopyPriceListAndLines, or
 * creates a new one. It then calls ProcessingRow for each data row, passing a shared
 * ProcessingRowParams and a running line number. ProcessingRow matches the row to an existing
 * item, fills item and price fields according to the import behaviour, and appends to NewItems,
 * NewPriceListLines and VatRates, which ImportData finally adds to the context. These lists and
 * DuplicatedItems are reset at the start of ImportData, so ProcessingRow depends on ImportData
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

using WellaVo.Data.Models;

using Omu.ValueInjecter;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Price list import. It uses the inherited DuplicatedItems, SkippedRows, ErrorList and
    /// AddError alongside its own output lists.
    /// </summary>
    public class ImportProcessingPriceList : ImportProcessingBase
    {
        /// <summary>
        /// Raw SQL that returns the Id of the active price list for a category type. ImportData
        /// treats an empty result as Id 0, which means there is no active list.
        /// </summary>
        private const string SelectGoodsActivePriceList = "select Id from ActivePriceListDetail where TypeId = @typeId";

        #region Properties
        /// <summary>
        /// Items created during this import. ProcessingRow adds one only for a row that passed
        /// validation and matched no existing item; ImportData then adds them all to the context.
        /// </summary>
        public List<Data.Models.Item> NewItems { get; set; }

        /// <summary>
        /// Lines to insert: the copies from the previous active list plus the lines created for
        /// rows. Lines already stored in a list that starts today are edited in place and never
        /// appear here.
        /// </summary>
        public List<Data.Models.PriceListLine> NewPriceListLines { get; set; }

        /// <summary>
        /// VAT rates created during this import. ProcessingRow searches this list after the
        /// database, so each new rate value is created once per import; for example, two rows with
        /// 19 share one pending rate.
        /// </summary>
        public List<VatRate> VatRates { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Runs the whole import for one sheet. On Cancel it returns before touching the context or
        /// resetting any list.
        /// </summary>
        public override void ImportData(ImportProcessingParameter parameters)
        {
            if (parameters.ImportBehavior == ImportBehavior.Cancel)
            {
                return;
            }
            // Reset for each import. It maps each item name seen to a semicolon-separated list of
            // the later 1-based rows that repeated it.
            this.DuplicatedItems = new Dictionary<string, string>();
            var context = parameters.WellaVoContext;
            context.Item.Load();
            var currentCompany = context.GetCurrentCompany();
            // The country of the current company's primary address becomes the country of any VAT
            // rate created. It is null when there is no primary address.
            var companyPrimaryAddress = context.CompanyAddress.FirstOrDefault(x => x.CompanyId == currentCompany.Id && x.IsPrimaryAddress);
            var currenCountry = companyPrimaryAddress?.Country;
            var currency = context.GetMasterCompanyCurrency();
            List<string> columnsForSearch = new List<string>
                                                {
                                                    "Code",
                                                    "Name",
                                                    "BarCode",
                                                    "ExternalCode"
                                                };

            // Without a primary address country, falls back to the country whose code matches
            // "AT", ignoring case. If no such country exists, it stays null.
            if (currenCountry == null)
            {
                currenCountry = context.Country.FirstOrDefault(x => String.Compare(x.Code, "AT", true) == 0);
            }

            var typeGoods = CategoryEnums.GetCategory(CategoryTypeEnum.GoodType);
            // The output lists are recreated on each call, so results from an earlier import on
            // the same instance are discarded.
            NewItems = new List<Item>();
            SkippedRows = new List<int>();
            NewPriceListLines = new List<Data.Models.PriceListLine>();

            // namirane na akualesn PriceList za artikuli
            var priceListId =
                context.Database.SqlQuery<int>(
                    SelectGoodsActivePriceList,
                    new SqlParameter("@typeId", typeGoods.Id)).FirstOrDefault();
            // The list that every new line ends up on: the active list if it started today, a
            // dated copy of it, or a brand-new list.
            Data.Models.PriceList priceListEntity;
            List<Data.Models.PriceListLine> currentPriceListLines = new List<PriceListLine>();
            VatRates = new List<VatRate>();
            // An Id of 0 means the query found no active goods price list.
            if (priceListId > 0)
            {
                var currentPriceList = context.PriceList.FirstOrDefault(x => x.Id == priceListId);
                // A list that already starts today is reused. Its stored lines are loaded so that
                // rows update them instead of duplicating them.
                if (currentPriceList.FromDate?.Date == DateTime.Today)
                {
                    priceListEntity = currentPriceList;
                    currentPriceListLines = context.PriceListLine.Where(x => x.PriceListId == priceListId).ToList();
                }
                else
                {
                    // An older list is closed and copied. The copied lines go into
                    // NewPriceListLines, so row processing finds and edits the copies, not the old
                    // lines.
                    var priceTuple = CopyPriceListAndLines(context, currentPriceList);
                    priceListEntity = priceTuple.Item1;

                    NewPriceListLines.AddRange(priceTuple.Item2);
                }
            }
            else
            {
                // With no active list, a new one is valid from today until one second before the
                // same day next year, and is named after the template.
                priceListEntity = new PriceList()
                {
                    Name = parameters.Template.Name,
                    TypeId = typeGoods.Id,
                    FromDate = DateTime.Today,
                    ThruDate = DateTime.Today.AddYears(1).AddSeconds(-1)
                };
            }

            // Only columns that the template maps to a sheet column are kept. ColumnIndex is
            // 1-based, so 0 means unmapped.
            var columnIndex = parameters.AllColumnConstants.Where(x => x.ColumnIndex > 0).ToList();
            // The next line number to hand out is one past the highest existing number. For
            // example, copied lines numbered 1 to 5 give 6, and with no lines numbering starts at
            // 1. At most one of the two lists is filled, depending on whether the list was copied
            // or reused.
            int lineNo = 1;
            if (NewPriceListLines != null && NewPriceListLines.Count > 0)
            {
                lineNo = NewPriceListLines.Max(x => x.LineNo);
                lineNo++;
            }
            else if (currentPriceListLines != null && currentPriceListLines.Count > 0)
            {
                lineNo = currentPriceListLines.Max(x => x.LineNo);
                lineNo++;
            }

            // Per-row inputs shared by every ProcessingRow call. CurentPriceListlines is empty
            // unless today's list is reused.
            var processingRowParams = new ProcessingRowParams()
                                          {
                                              Context = context, 
                                              Sheet = parameters.Sheet, 
                                              ImportBehavior = parameters.ImportBehavior,
                                              CurrenCountry = currenCountry, 
                                              SearchColumnsName = columnsForSearch, 
                                              ColumnIndex = columnIndex,
                                              Currency = currency, 
                                              CurentPriceListlines = currentPriceListLines,
                                              RequiredColumnsCount = parameters.AllColumnConstants.Where(x => x.Constant.IsRequired).Count()
                                          }; 

            // DataStartRowIndex is 1-based and sheet rows are 0-based, so the loop starts one
            // lower. It stops before the used range's row count.
            for (int row = parameters.Template.DataStartRowIndex - 1; row < parameters.Sheet.UsedCellRange.RowCount; row++)
            {
                // lineNo is passed by reference, so each added line advances the numbering for the
                // rows that follow.
                ProcessingRow(processingRowParams, row, ref lineNo);
            }

            // Lines created by rows have no list yet, while copied lines already point at the new
            // copy; only the lines without a list get the chosen one.
            foreach (var line in NewPriceListLines.Where(x => x.PriceListDetail == null))
            {
                line.PriceListDetail = priceListEntity;
            }
            // An Id of 0 covers both a copied list and a brand-new one; a reused list is already
            // stored.
            if (priceListEntity.Id == 0)
            {
                context.PriceList.Add(priceListEntity);
            }

            // Changes are only staged here: new entities are added and matched ones were edited in
            // place, but this method never calls SaveChanges.
            if (NewItems.Count > 0)
            {
                context.Item.AddRange(NewItems);
            }

            if (NewPriceListLines.Count > 0)
            {
                context.PriceListLine.AddRange(NewPriceListLines);
            }

            if (VatRates.Count > 0)
            {
                context.VatRate.AddRange(VatRates);
            }
        }

        /// <summary>
        /// Reads one sheet row, finds or creates its item, applies the cell values according to the
        /// import behaviour, and after successful validation stages the item and its price line. It
        /// returns early, staging nothing, for a repeated name, for a row whose ignored-cell count
        /// equals the mapped column count, or for an invalid item.
        /// </summary>
        private void ProcessingRow(ProcessingRowParams parameters, int row, ref int lineNo)
        {
            Item newItem;

            // Counter passed to CountEmptyValues for every cell read. It is compared with the
            // mapped column count before validation.
            var currentRowsIgnored = 0;
            var behavior = parameters.ImportBehavior;
            // The row is treated as a new active goods item until a lookup finds exactly one
            // existing match.
            newItem = new Item();
            newItem.CategoryId = EnumConstants.Goods.Id;
            newItem.IsActive = true;

            // Provisional line numbered with the current lineNo. It is replaced by an existing
            // line when the item already has one.
            var priceListLine = new Data.Models.PriceListLine();
            priceListLine.LineNo = lineNo;
            priceListLine.CurrencyId = parameters.Currency.Id;
            var priceListHeader = parameters.SearchColumnsName;
            // Only the mapped identifying columns (Code, Name, BarCode, ExternalCode). They are
            // read first because the item lookup needs them.
            var searchColumns = parameters.ColumnIndex.Where(x => priceListHeader.Contains(x.ConstantName));
            string value = null;
            string barCode = null, externalCode = null, name = null, code = null;
            foreach (var currectColummnByDatabaseIncex in searchColumns)
            {
                if (currectColummnByDatabaseIncex.ColumnIndex != 0)
                {
                    // Column indexes are 1-based and the sheet's are 0-based, hence the minus one.
                    // A blank cell leaves its variable null, so the later ?? keeps the item's
                    // existing value.
                    value = parameters.Sheet.Cells[row, currectColummnByDatabaseIncex.ColumnIndex - 1].GetValue().Value.RawValue;

                    CountEmptyValues(value, ref currentRowsIgnored);

                    // Inside this switch, continue moves on to the next search column; only the
                    // duplicate-name branch leaves the whole row.
                    switch (currectColummnByDatabaseIncex.ConstantName)
                        {
                            case nameof(Item.Code):
                                {
                                    if (string.IsNullOrWhiteSpace(value))
                                    {
                                        continue;
                                    }

                                    code = value;
                                    continue;
                                }

                            case nameof(Item.Name):
                                {
                                    if (!string.IsNullOrWhiteSpace(value))
                                    {
                                        name = value;
                                    }

                                    // Names are tracked before the row is validated. The first row
                                    // with a name registers it with an empty string, and each
                                    // later row with exactly the same name appends its 1-based row
                                    // and is dropped. Example: a name at sheet rows 3, 7 and 9
                                    // yields "", then "7", then "7;9". The dictionary's default
                                    // comparer makes this case-sensitive.
                                    if (name != null && DuplicatedItems.ContainsKey(name))
                                    {
                                        var i = this.DuplicatedItems[name];
                                        if (String.IsNullOrEmpty(i))
                                        {
                                            this.DuplicatedItems[name] = (row + 1).ToString();
                                        }
                                        else
                                        {
                                            this.DuplicatedItems[name] = String.Format("{0};{1}", i, row + 1);
                                        }
                                        // Leaves before any remaining search columns are read.
                                        // Nothing is staged for the repeated row, and it is not
                                        // added to SkippedRows.
                                        return;
                                    }
                                    else
                                    {
                                        if (name != null)
                                        {
                                            this.DuplicatedItems.Add(name, String.Empty);
                                        }

                                    }
                                    continue;
                                }
                            case nameof(Item.BarCode):
                                {
                                    if (string.IsNullOrWhiteSpace(value))
                                    {
                                        continue;
                                    }

                                    barCode = value;
                                    continue;
                                }
                            case nameof(Item.ExternalCode):
                                {
                                    if (string.IsNullOrWhiteSpace(value))
                                    {
                                        continue;
                                    }

                                    externalCode = value;
                                    continue;
                                }
                        }
                }
            }

            VatRate newVatRate = null;
            // Matches by exact barcode, exact external code, or name compared ignoring case; Code
            // is not used for the lookup. Exactly one match counts as the existing item, while
            // none or several make the row a new item.
            var resultItems =
                   parameters.Context.Item.Where(
                       x =>  barCode != null && string.Compare(x.BarCode, barCode) == 0 ||
                                 externalCode != null && String.Compare(x.ExternalCode, externalCode) == 0 ||
                                 name != null && string.Compare(x.Name, name, true) == 0).ToList();
            if (resultItems.Count == 1)
            {
                newItem = resultItems[0];
                // A line for this item is searched first among pending lines, then among today's
                // stored lines. SingleOrDefault throws if either list holds two lines for the
                // item.
                var priceListLineExist = NewPriceListLines.SingleOrDefault(x => x.ItemId == newItem.Id);
                if (priceListLineExist == null && parameters.CurentPriceListlines.Count > 0)
                {
                    priceListLineExist = parameters.CurentPriceListlines.SingleOrDefault(x => x.ItemId == newItem.Id);
                }
                if (priceListLineExist != null)
                {
                    // Reusing the existing line keeps its LineNo, so lineNo is not advanced for it
                    // later.
                    priceListLine = priceListLineExist;
                }
                else
                {
                    priceListLine.ItemDetail = newItem;
                    priceListLine.ItemId = newItem.Id;
                }
            }
            else
            {
                // A new item is linked through the navigation property because it has no Id yet.
                priceListLine.ItemDetail = newItem;
            }

            // The name is written only for new items; an existing item keeps its stored name.
            if (newItem.Id == 0)
            {
                newItem.Name = name;
            }

            // update 
            if (behavior == ImportBehavior.OverrideAll ||
                (newItem.Id == 0))

            {
                newItem.BarCode = barCode ?? newItem.BarCode;
                newItem.ExternalCode = externalCode ?? newItem.ExternalCode;
                newItem.Code = code ?? newItem.Code;
            }

            // All other mapped columns are processed one by one. Each is wrapped in a try, so one
            // bad cell does not stop the row.
            var restColumns =
                    parameters.ColumnIndex.Where(x => !parameters.SearchColumnsName.Contains(x.ConstantName)).ToList();
            decimal decimalValue;
            double doubleValue;
            for (int columnIndexKey = 0; columnIndexKey < restColumns.Count  ; columnIndexKey++)
             {
                var excelColumn = restColumns[columnIndexKey];
                try
                {
                    Telerik.Windows.Documents.Spreadsheet.Model.CellSelection cell = parameters.Sheet.Cells[row, excelColumn.ColumnIndex - 1];

                    value = parameters.Sheet.Cells[row, excelColumn.ColumnIndex - 1].GetValue().Value.RawValue;

                    CountEmptyValues(value, ref currentRowsIgnored);
                    // Text cells are converted to their formatted display string; other cells keep
                    // the raw value.
                    if (cell.GetValue().Value.ValueType == Telerik.Windows.Documents.Spreadsheet.Model.CellValueType.Text)
                    {
                        value = cell.GetValue().Value.GetResultValueAsString(cell.GetFormat().Value);
                    }

                    // Both parses use the current culture. A failed decimal parse leaves
                    // decimalValue at 0 for this column.
                    bool isValueNumber = double.TryParse(value, out doubleValue);
                    bool isDecimal = decimal.TryParse(value, out decimalValue);

                    // Here break and continue both end this column. OverridePrices skips most item
                    // fields, but not VAT or prices.
                    switch (excelColumn.ConstantName)
                        {
                        case nameof(Item.VatRate):
                            // A non-numeric VAT cell counts as 0 with the code "VAT Zero". A
                            // numeric value gives a code such as "VAT20" for 20.
                            var vatCode = "VAT Zero";
                            if (!isDecimal)
                            {
                                decimalValue = 0;
                            }
                            // The rate is looked up in the database first, then among rates
                            // created earlier in this import.
                            var vatRate = parameters.Context.VatRate.FirstOrDefault(x => x.Value == decimalValue);
                            if (isDecimal)
                                {
                                    vatCode = "VAT" + decimalValue;
                                }

                            if (vatRate == null)
                            {
                                vatRate = VatRates.FirstOrDefault(x => x.Value == decimalValue);
                            }

                            if (vatRate != null)
                            {
                                // A pending rate has no Id, so it is attached through the
                                // navigation property; a stored rate is attached by its foreign
                                // key.
                                if (vatRate.Id == 0)
                                {
                                    newItem.VatRate = vatRate;
                                }
                                else
                                {
                                    newItem.VatRateId = vatRate.Id;
                                }

                                // Remembered so that gross prices can be calculated after
                                // validation.
                                newVatRate = vatRate;
                            }
                            else
                            {
                                // An unknown value gets a new rate for the resolved country, valid
                                // from today. It is added to VatRates so that later rows reuse it.
                                var newTaxObject = new VatRate()
                                {
                                    CountryId = parameters.CurrenCountry.Id,
                                    Value = decimalValue,
                                    Code = vatCode,
                                    FromDate = DateTime.Today
                                };
                                VatRates.Add(newTaxObject);
                                if (newItem.VatRateId > 0)
                                {
                                    newItem.VatRateId = newTaxObject.Id;
                                }

                                newVatRate = newTaxObject;
                                newItem.VatRate = newTaxObject;
                            }

                            break;
                        case nameof(Item.MeasureUnit):
                            {
                                // The measure unit is left alone under OverridePrices or for a
                                // blank cell. Otherwise it is matched by code or name, and no
                                // match clears it to null.
                                if (behavior == ImportBehavior.OverridePrices ||
                                    string.IsNullOrWhiteSpace(value))
                                {
                                    continue;
                                }
                                var measureUnit =
                                    parameters.Context.MeasureUnit.FirstOrDefault(
                                        x =>
                                        String.Compare(x.Code, value) == 0
                                        || String.Compare(x.Name, value) == 0);
                                newItem.MeasureUnitId = measureUnit?.Id;

                                break;
                            }

                        case nameof(Item.IntroductionDate):
                            {
                                if (behavior != ImportBehavior.OverridePrices)
                                {
                                    // Dates are read as spreadsheet serial numbers (whole days
                                    // plus a fraction for the time). A blank or non-numeric cell
                                    // clears the date. Both dates are left untouched under
                                    // OverridePrices.
                                    if (!string.IsNullOrWhiteSpace(value) && isValueNumber)
                                    {
                                        newItem.IntroductionDate = DateTime.FromOADate(doubleValue);
                                    }
                                    else
                                    {
                                        newItem.IntroductionDate = null;
                                    }
                                }

                                continue;
                            }
                         
                        case nameof(Item.EolDate):
                            {
                                if (behavior != ImportBehavior.OverridePrices)
                                {
                                    if (!string.IsNullOrWhiteSpace(value) && isValueNumber)
                                    {
                                        newItem.EolDate = DateTime.FromOADate(doubleValue);
                                    }
                                    else
                                    {
                                        newItem.EolDate = null;
                                    }
                                }

                                continue;
                            }

                      
                        case nameof(Item.BookKeeperNo):
                            {
                                // The bookkeeping number and invoice notes are written, even when
                                // blank, only under OverrideAll.
                                if (behavior == ImportBehavior.OverrideAll)
                                {
                                    newItem.BookKeeperNo = value;
                                }

                                continue;
                            }

                        case nameof(Item.InvoiceNotes):
                            {
                                if (behavior == ImportBehavior.OverrideAll)
                                {
                                    newItem.InvoiceNotes = value;
                                }

                                continue;
                            }

                        case nameof(Item.MinimumStock):
                            {
                                if (behavior == ImportBehavior.OverridePrices)
                                {
                                    continue;
                                }

                                // The stock fields are read through double. A blank or non-numeric
                                // cell sets them to null rather than keeping the old value.
                                if (!string.IsNullOrWhiteSpace(value) && isValueNumber)
                                {
                                    newItem.MinimumStock = Convert.ToDecimal(doubleValue);
                                }
                                else
                                {
                                    newItem.MinimumStock = null;
                                }

                                continue;
                            }

                        case nameof(Item.InStock):
                            {
                                if (behavior == ImportBehavior.OverridePrices)
                                {
                                    continue;
                                }

                                if (!string.IsNullOrWhiteSpace(value) && isValueNumber)
                                {
                                    newItem.InStock = Convert.ToDecimal(doubleValue);
                                }
                                else
                                {
                                    newItem.InStock = null;
                                }

                                continue;
                            }

                        case nameof(Item.FillUpTo):
                            {
                                if (behavior == ImportBehavior.OverridePrices)
                                {
                                    continue;
                                }

                                if (!string.IsNullOrWhiteSpace(value) && isValueNumber)
                                {
                                    newItem.FillUpTo = Convert.ToDecimal(doubleValue);
                                }
                                else
                                {
                                    newItem.FillUpTo = null;
                                }

                                continue;
                            }

                        case nameof(Item.Supplier):
                            {
                                if (behavior == ImportBehavior.OverridePrices || string.IsNullOrWhiteSpace(value))
                                {
                                    continue;
                                }
                                // Looks for active suppliers whose name equals or contains the
                                // cell text, and sets the supplier only for a single match. For
                                // "Nord" with suppliers "Nordic" and "Nord Ltd", two match, so
                                // SupplierId stays as it was.
                                var findSupplierByid =
                                    parameters.Context.Company.Where(
                                        x =>
                                        (String.Compare(x.Name, value) == 0 || x.Name.Contains(value))
                                        && x.IsActive == true && x.IsSupplier == true).ToList();
                                if (findSupplierByid.Count == 1)
                                {
                                    newItem.SupplierId = findSupplierByid[0].Id;
                                }

                                continue;
                            }

                        case nameof(Item.Description):
                            {
                                // The description is overwritten only by non-blank text.
                                if (behavior == ImportBehavior.OverridePrices || string.IsNullOrWhiteSpace(value))
                                {
                                    continue;
                                }

                                newItem.Description = value;

                                continue;
                            }

                        case nameof(PriceListLine.SellPrice):
                            {
                                // Prices accept only positive decimals; anything else, including a
                                // negative or blank value, stores 0. That 0 lets a net price fill
                                // in a missing gross price later.
                                if (isDecimal && decimalValue > 0)
                                {
                                    priceListLine.SellPrice = decimalValue;
                                }
                                else
                                {
                                    priceListLine.SellPrice = 0;
                                }
                                
                                continue;
                            }

                        case nameof(PriceListLine.GrossSellPrice):
                            {
                                if (isDecimal && decimalValue > 0)
                                {
                                    priceListLine.GrossSellPrice = decimalValue;
                                }
                                else
                                {
                                    priceListLine.GrossSellPrice = 0;
                                }

                                continue;
                            }

                        case nameof(PriceListLine.BuyPrice):
                            {
                                if (isDecimal && decimalValue > 0)
                                {
                                    priceListLine.BuyPrice = decimalValue;
                                }
                                else
                                {
                                    priceListLine.BuyPrice = 0;
                                }

                                continue;
                            }

                        case nameof(PriceListLine.GrossBuyPrice):
                            {
                                if (isDecimal && decimalValue > 0)
                                {
                                    priceListLine.GrossBuyPrice = decimalValue;
                                }
                                else
                                {
                                    priceListLine.GrossBuyPrice = 0;
                                }

                                continue;
                            }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while handling this column is recorded as a wrong-data-type
                    // error with the 1-based row and column, and processing goes on with the next
                    // column.
                    this.ErrorList.Add(
            new ErrorInfo
                {
                    ColumnName = excelColumn.Constant.DisplayName,
                    Column = excelColumn.ColumnIndex,
                    Row = (row + 1),
                    Message = ex.Message,
                    Type = ErrorType.WrongDataType
                });
                }
            }

            // When the ignored-cell count reaches the number of mapped columns, the row is dropped
            // with no error and no SkippedRows entry.
            if (currentRowsIgnored == parameters.ColumnIndex.Count(x => x.ColumnIndex > 0))
            {
                return;
            }

            // A missing name is reported as missing data on the Name column. If the code is
            // missing too, the Code column is reported as well. These errors do not stop the row
            // by themselves.
            if (string.IsNullOrWhiteSpace(name))
            {
                var nameColumn =
                    searchColumns.First(x => string.Compare(x.ConstantName, nameof(Item.Name), true) == 0);
                AddError(row, nameColumn, ErrorType.MissingData);
            }

            if (string.IsNullOrWhiteSpace(name) && string.IsNullOrWhiteSpace(code))
            {
                var codeColumn = searchColumns.First(x => string.Compare(x.ConstantName, nameof(Item.Code), true) == 0);
                AddError(row, codeColumn, ErrorType.MissingData);
            }

            // Only the item is checked, using the context's entity validation; the price line is
            // not validated.
            bool ata = parameters.Context.Entry(newItem).GetValidationResult().IsValid;
            if (ata)
            {
                // A gross price is derived only when the cell gave none (0), a positive net price
                // exists and this row set a VAT rate. A null rate value counts as 0.
                if (priceListLine.GrossBuyPrice == 0 && priceListLine.BuyPrice > 0 && newVatRate != null)
                {
                    priceListLine.GrossBuyPrice = PriceCalculations.CalculateGrossPrice(priceListLine.BuyPrice, newVatRate.Value ?? 0);
                }

                if (priceListLine.GrossSellPrice == 0 && priceListLine.SellPrice > 0 && newVatRate != null)
                {
                    priceListLine.GrossSellPrice = PriceCalculations.CalculateGrossPrice(priceListLine.SellPrice, newVatRate.Value ?? 0);
                }

                // Pending and stored lines are already tracked, so only a fresh line is added, and
                // only then does the line number advance.
                if (!this.NewPriceListLines.Contains(priceListLine) && priceListLine.Id == 0)
                {
                    this.NewPriceListLines.Add(priceListLine);
                    lineNo++;
                }

                // Matched items were modified in place and need no adding.
                if (newItem.Id == 0)
                {
                    this.NewItems.Add(newItem);
                } 
            }
            else
            {
                // Invalid items are reported by their 1-based row. Edits already made to a matched
                // item remain on the tracked entity.
                this.SkippedRows.Add(row + 1);
                return;
            }
        }

        /// <summary>
        /// Closes the old list at the end of yesterday and opens a copy that runs from today until
        /// the old list's end date, with every line copied.
        /// </summary>
        private Tuple<PriceList, List<PriceListLine>> CopyPriceListAndLines(WellaVoDbContext context, PriceList oldPriceList)
        {
            var newPriceList = new PriceList();
            newPriceList.FromDate = DateTime.Today;
            newPriceList.ThruDate = oldPriceList.ThruDate;
            newPriceList.Type = oldPriceList.Type;
            newPriceList.TypeId = oldPriceList.TypeId;
            newPriceList.Name = oldPriceList.Name;

            // One second before today's midnight, so the old and new lists do not overlap.
            oldPriceList.ThruDate = DateTime.Today.AddSeconds(-1);
            var newPriceListLines = new List<PriceListLine>();
            foreach (var line in oldPriceList.Lines)
            {
                var newLine = new PriceListLine();
                // ValueInjecter copies matching properties, including ItemId and the prices. Id
                // and PriceListId are then reset so the lines are inserted as new rows, tied to
                // the copy through the navigation property.
                newLine.InjectFrom(line);
                newLine.Id = 0;
                newLine.PriceListId = 0;

                newLine.PriceListDetail = newPriceList;
                newPriceListLines.Add(newLine);
            }

            return new Tuple<PriceList, List<PriceListLine>>(newPriceList, newPriceListLines);
        }

        #endregion
    }
}

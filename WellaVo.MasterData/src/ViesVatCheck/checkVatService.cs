// The EU VIES VAT number check (checkVatService), a SOAP client in the form of a generated web
// reference: its address comes from the setting
// WellaVo_MasterData_eu_europa_ec_ViesVatCheck_checkVatService.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace WellaVo.MasterData.eu.europa.ec.ViesVatCheck
{
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "checkVatBinding", Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat")]
    public class checkVatService : SoapHttpClientProtocol
    {
        private const string TypesNamespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types";

        public checkVatService()
        {
            this.Url = Properties.Settings.Default.WellaVo_MasterData_eu_europa_ec_ViesVatCheck_checkVatService;
        }

        /// <summary>
        /// Asks VIES whether the VAT number is valid in the member state; returns the request date
        /// and gives back the registered name and address.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = TypesNamespace, ResponseNamespace = TypesNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("requestDate", DataType = "date")]
        public DateTime checkVat(ref string countryCode, ref string vatNumber, out bool valid, out string name, out string address)
        {
            object[] results = this.Invoke("checkVat", new object[] { countryCode, vatNumber });
            countryCode = (string)results[1];
            vatNumber = (string)results[2];
            valid = (bool)results[3];
            name = (string)results[4];
            address = (string)results[5];
            return (DateTime)results[0];
        }
    }
}

/*
 * Marks a type carrying a nullable DocuWare document id.
 */
namespace WellaVo.Data.Models
{
    public interface IDocuWareDocument
    {
        int? DocuwareDocumentId { get; set; }
    }
}

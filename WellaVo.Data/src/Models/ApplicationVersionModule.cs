/*
 * Plain record linking an integer id, a module and a language constant name.
 */
namespace WellaVo.Data.Models
{
    public class ApplicationVersionModule
    {
        public int Id { get; set; }
        public string Module { get; set; }
        public string LanguageConstantName { get; set; }
    }
}

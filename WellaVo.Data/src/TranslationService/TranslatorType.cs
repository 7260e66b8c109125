/*
 * Translator kinds; None is 0, the default.
 */
namespace WellaVo.Data.TranslationService
{
    public enum TranslatorType
    {
        None = 0,
        Own = 1,
        Rental = 2
    }
}

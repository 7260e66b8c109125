/*
 * Pairs a text label with a text value as a plain data holder.
 */
namespace WellaVo.Infrastructure
{
    public class FieldItem
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }
}

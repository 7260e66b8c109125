/*
 * Lets each converter subclass be used directly in XAML as a markup extension that returns itself.
 */
using System;
using System.Windows.Markup;

namespace WellaVo.Infrastructure.Converters
{
    public abstract class BaseConverter : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}

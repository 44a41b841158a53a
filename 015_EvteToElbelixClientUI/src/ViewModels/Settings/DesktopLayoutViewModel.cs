/*
 * Wraps one DesktopLayout choice for a settings list, and ToString builds its display text from
 * localized resources. CustomWidth and CustomHeight are bindable and only change that text.
 */
using Microsoft.Extensions.Localization;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class DesktopLayoutViewModel : BindableBase, IDesktopLayoutView
    {
        private readonly DesktopLayout desktopLayout;
        private readonly IStringLocalizer localizer;
        private int width;
        private int height;

        public DesktopLayoutViewModel(DesktopLayout desktopLayout, IStringLocalizer localizer)
        {
            this.localizer = localizer;
            this.desktopLayout = desktopLayout;
        }

        public DesktopLayout DesktopLayout => desktopLayout;

        /// <summary>
        /// Width and height only affect the display text of a Windowed layout with a custom size.
        /// </summary>
        public int CustomWidth
        {
            get => width;
            set => SetProperty(ref width, value);
        }

        public int CustomHeight
        {
            get => height;
            set => SetProperty(ref height, value);
        }

        public override string ToString()
        {
            // A Windowed layout with CustomWidth 1280 and CustomHeight 720 formats both numbers
            // into Resolution.Format; a width of 0 or any other layout uses the localized display
            // name. Height is not checked, so width alone picks the branch.
            return desktopLayout == DesktopLayout.Windowed && CustomWidth > 0
                ? string.Format(localizer["Resolution.Format"], CustomWidth, CustomHeight)
                : localizer.GetDisplayName(desktopLayout);
        }
    }
}

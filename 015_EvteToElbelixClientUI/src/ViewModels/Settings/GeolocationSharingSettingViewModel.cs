/*
 * Binds the geolocation sharing switches to the preference store. Changing GeoSharingAllowed also
 * turns geolocation redirection on or off in each session of the current server.
 */
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

public class GeolocationSharingSettingViewModel : ServerSettingViewModelBase
{
    private readonly IPreference preference;

    [NavigatedToSupported]
    public bool GeoSharingAllowed
    {
        get => preference.GeoSharingAllowed;
        set
        {
            // Acts only on a real change, so setting the same value again does not call the
            // sessions. Unlike GeoSharingPrompt, this setter raises no property-changed
            // notification.
            if (value != preference.GeoSharingAllowed)
            {
                preference.GeoSharingAllowed = value;
                foreach (var session in Server.Sessions.OrEmpty())
                {
                    session.SetGeolocationRedirectionEnabled(value);
                }
            }
        }
    }

    [NavigatedToSupported]
    public bool GeoSharingPrompt
    {
        get => preference.GeoSharingPrompt;
        set
        {
            // The prompt option is only stored; sessions are not told.
            preference.GeoSharingPrompt = value;
            RaisePropertyChanged();
        }
    }

    public GeolocationSharingSettingViewModel(IPreference preference)
    {
        this.preference = preference;
    }

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        base.OnNavigatedTo(navigationContext);
        RaisePropertiesChangedOnNavigatedTo();
    }
}

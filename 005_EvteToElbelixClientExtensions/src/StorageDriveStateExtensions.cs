/*
 * Translates storage drive and drive-session states into localized descriptions and groups drive
 * states with three predicates. IsConnected covers Shared and the two transitional states,
 * IsAvailable adds Unshared, and IsPending is just the transitional pair. A pending state is
 * therefore also connected and available.
 */
using Microsoft.Extensions.Localization;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Extensions;

public static class StorageDriveStateExtensions
{
    /// <summary>
    /// States without a message, such as Shared and Unshared, give null, so callers show no
    /// text for them. Unsupported uses the key "StorageDriveState.Unsupported".
    /// </summary>
    public static string? GetDescription(this StorageDriveState state, IStringLocalizer localizer) =>
        state switch
        {
            StorageDriveState.Sharing => localizer["StorageDriveState.Sharing"],
            StorageDriveState.Unsharing => localizer["StorageDriveState.Unsharing"],
            StorageDriveState.UsedByAnotherSession => localizer["StorageDriveState.UsedByAnotherSession"],
            StorageDriveState.UsedByAnotherProcess => localizer["StorageDriveState.UsedByAnotherProcess"],
            StorageDriveState.UsedByFolderRedirection => localizer["StorageDriveState.UsedByFolderRedirection"],
            StorageDriveState.Unsupported => localizer["StorageDriveState.Unsupported"],
            StorageDriveState.AccessDenied => localizer["StorageDriveState.AccessDenied"],
            _ => null
        };

    public static bool IsConnected(this StorageDriveState state) =>
        state is StorageDriveState.Shared or
        StorageDriveState.Sharing or
        StorageDriveState.Unsharing;

    /// <summary>
    /// States such as UsedByAnotherSession, UsedByAnotherProcess, AccessDenied and Unsupported
    /// count as unavailable.
    /// </summary>
    public static bool IsAvailable(this StorageDriveState state) =>
        state is StorageDriveState.Shared or
            StorageDriveState.Unshared or
            StorageDriveState.Sharing or
            StorageDriveState.Unsharing;

    public static bool IsPending(this StorageDriveState state) =>
        state is StorageDriveState.Sharing or
            StorageDriveState.Unsharing;

    /// <summary>
    /// Session states other than the three listed give null, so no text is shown for them.
    /// </summary>
    public static string? GetDescription(this StorageDriveSessionState state, IStringLocalizer localizer) =>
        state switch
        {
            StorageDriveSessionState.Initializing => localizer["StorageDriveSessionState.Initializing"],
            StorageDriveSessionState.NotAvailable => localizer["StorageDriveSessionState.NotAvailable"],
            StorageDriveSessionState.Disabled => localizer["StorageDriveSessionState.Disabled"],
            _ => null
        };
}

/*
 * Checks the app's SaveService and the Play Core update binding against the PlayStore Store. The
 * Store's static state (flows, listeners, calls and installed version) is reset at the start of
 * each update test. An update check starts an immediate flow, with MainActivity's launcher, only
 * when an update is offered, and completing it installs the offered version. A listener is held on
 * the Java side between register and unregister. Files saved by SaveService go into today's dated
 * folder and are found there again.
 */
using System.Reflection;
using Android.Gms.Extensions;
using CyleVia.PortalApp.Services;
using Microsoft.Extensions.DependencyInjection;
using PlayStore;
using Xamarin.Google.Android.Play.Core.AppUpdate;
using Xamarin.Google.Android.Play.Core.AppUpdate.Install;
using Xamarin.Google.Android.Play.Core.Install.Model;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>
/// The app's SaveService as the phone started it (MainActivity registered the update launcher and ran
/// one update check), through the 001 binding and JNIEnv to the Play store stand-in.
/// </summary>
[Collection("app")]
public class PlayCoreUpdateTests(AppFixture app)
{
    /// <summary>
    /// The service is resolved from the phone's own provider on each read, and GetRequiredService
    /// throws if it is missing.
    /// </summary>
    SaveService Saver => app.Phone.Services.GetRequiredService<SaveService>();

    /// <summary>
    /// Each read creates a new manager, which is why the listener test keeps one in a local.
    /// </summary>
    static IAppUpdateManager Manager => AppUpdateManagerFactory.Create(Microsoft.Maui.ApplicationModel.Platform.AppContext);

    [Fact]
    public async Task UpdateCheck_StartsTheImmediateFlowOnlyForAnOfferedUpdate()
    {
        Store.Reset();
        // With nothing offered, the check runs on the phone's loop and starts no flow.
        await app.Phone.Loop.Invoke(() => Saver.UpdateApp());
        Assert.Empty(Store.StartedFlows);

        Store.OfferUpdate(2);
        await app.Phone.Loop.Invoke(() => Saver.UpdateApp());
        var flow = Assert.Single(Store.StartedFlows);
        // The launcher is read by reflection from a non-public static property. The flow must
        // carry that same object.
        var launcher = typeof(MainActivity).GetProperty("UpdateFlowLauncher", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.NotNull(launcher);
        Assert.Equal((AppUpdateType.Immediate, launcher), (flow.AppUpdateType, flow.Launcher));

        await Manager.CompleteUpdate();
        // One CompleteUpdate call installs version 2, the one offered, after which no update is
        // reported as available.
        Assert.Equal((1, 2), (Store.CompleteUpdateCalls, Store.InstalledVersionCode));
        Assert.Equal(UpdateAvailability.UpdateNotAvailable, ((AppUpdateInfo)await Manager.GetAppUpdateInfo()).UpdateAvailability());
    }

    [Fact]
    public void InstallStateListener_IsRegisteredOnTheJavaSideUntilUnregistered()
    {
        Store.Reset();
        var manager = Manager;
        var listener = new Listener();
        manager.RegisterListener(listener);
        Assert.Same(listener, Assert.Single(Store.Listeners));
        manager.UnregisterListener(listener);
        Assert.Empty(Store.Listeners);
    }

    [Fact]
    public void SavedFile_IsFoundAgainInTodaysFolder()
    {
        var name = Guid.NewGuid().ToString("N") + ".pdf";
        // A random name makes sure the file does not exist yet; Item1 is the found flag.
        Assert.False(Saver.CheckFileExists(name).Item1);

        var (saved, path) = Saver.SaveFile(name, new MemoryStream("%PDF-1.4"u8.ToArray()));
        Assert.True(saved);
        // The parent folder is named for today's local date as yyyyMMdd.
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), Path.GetFileName(Path.GetDirectoryName(path)));
        Assert.Equal("%PDF-1.4", File.ReadAllText(path));
        Assert.Equal((true, path), Saver.CheckFileExists(name));
    }

    /// <summary>
    /// The class needs no members. Being a Java object that implements the listener interface is
    /// enough for it to be registered and found in Store.Listeners.
    /// </summary>
    sealed class Listener : Java.Lang.Object, IInstallStateUpdatedListener
    {
    }
}

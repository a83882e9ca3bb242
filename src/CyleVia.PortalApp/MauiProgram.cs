using System;
using System.IO;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;
using Sentry.Maui;
using VControl;
using CyleVia.PortalApp.Core.Services;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Dialog;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.IServices;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.OpenUrl;
using CyleVia.PortalApp.Services.RequestProvider;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.Services.User.Impl;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Home;
using CyleVia.PortalApp.ViewModels.Orders;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.ViewModels.Users;
using CyleVia.PortalApp.Views;
using CyleVia.PortalApp.Views.Base;
using CyleVia.PortalApp.Views.Home;
using CyleVia.PortalApp.Views.Orders;
using CyleVia.PortalApp.Views.Popup;
using CyleVia.PortalApp.Views.Users;
using ActivityResultCallback = CyleVia.PortalApp.ActivityResultCallback;

namespace CyleVia.PortalApp;

public static class MauiProgram
{
    
    private static AppSetting _appSetting;
    
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder()
									.UseMauiApp<App>()
									.UseMauiCommunityToolkit()
									.UseVControl()
									.UseSentry(options =>
									{
										options.Dsn =
											"https://YOUR_SENTRY_PUBLIC_KEY@o0.ingest.sentry.io/0";
										options.Debug = true;
										options.TracesSampleRate = 1.0;
									})
									.ConfigureFonts(fonts =>
									 {
										 fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
										 fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
									 })
                                    .ConfigureLifecycleEvents(builder =>
                                    {
										
                                    });

        // 加载 appsettings.json 文件
        var assembly = Assembly.GetExecutingAssembly();
        using (var stream = assembly.GetManifestResourceStream("CyleVia.PortalApp.appsettings.json"))
        {
            if (stream == null)
            {
				throw new Exception("appsettings.json is null");
            }
            
            builder.Configuration.AddJsonStream(stream);

            var appSetting = builder.Configuration.Get<AppSetting>();
            builder.Services.AddSingleton(appSetting);
            _appSetting = appSetting;
        }
        
        
        
        builder.ConfigureLifecycleEvents(events =>
        {
#if ANDROID
            events.AddAndroid(android =>
            {
              
                android.OnCreate((activity, bundle) =>
                {
            activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            activity.Window.SetStatusBarColor(new Android.Graphics.Color(245, 245, 245));
                });
      
            });
#endif
        });

        builder.RegisterAppServices()
			   .RegisterViewsAndViewModels()
			   .RegisterViews()
			   .RegisterViewModels();

		var app = builder.Build();

        Ioc.Default.ConfigureServices(app.Services);
        return app;
	}

	public static MauiAppBuilder RegisterAppServices(this MauiAppBuilder mauiAppBuilder)
	{
        // Add Sevices
        mauiAppBuilder.Services.AddSingleton<INavigationService, MauiNavigationService>();
        mauiAppBuilder.Services.AddSingleton<IDialogService, DialogService>();
        mauiAppBuilder.Services.AddSingleton<IOpenUrlService, OpenUrlService>();
        mauiAppBuilder.Services.AddSingleton<IRequestProvider, RequestProvider>();
        mauiAppBuilder.Services.AddSingleton<IIdentityService, IdentityService>();
        
        mauiAppBuilder.Services.AddSingleton<ISettingService, SettingService>();
        mauiAppBuilder.Services.AddSingleton<IHttpsClientHandlerService, HttpsClientHandlerService>();
        
        mauiAppBuilder.Services.AddSingleton<SaveService>();
        

        // real users api
        mauiAppBuilder.Services.AddSingleton<UserService>();
        // what the pages get: the users api or UserMockService, as UseMocks picks it below
        mauiAppBuilder.Services.AddTransient(serviceProvider => serviceProvider.GetRequiredService<IAppEnvironmentService>().UserService);
        
        mauiAppBuilder.Services.AddSingleton<Services.Inspections.IInspectionService, Services.Inspections.InspectionService>();
        mauiAppBuilder.Services.AddSingleton<Services.Sys.ISysService, Services.Sys.Impl.SysService>();
        
        // 添加自定义主题
        mauiAppBuilder.Services.AddSingleton<Services.Theme.ITheme, Services.Theme.Theme>();
        
        mauiAppBuilder.Services.AddSingleton<IAppEnvironmentService, AppEnvironmentService>(serviceProvider =>
        {
	        var requestProvider = serviceProvider.GetService<IRequestProvider>()!;
	        var userService = serviceProvider.GetService<UserService>()!;
	        var appEnvironmentService = new AppEnvironmentService(new UserMockService(), userService);
	        
	        appEnvironmentService.UpdateDependencies(_appSetting.Settings!.UseMocks);

	        return appEnvironmentService;
        });
        
        return mauiAppBuilder;
	}

	private static MauiAppBuilder RegisterViewsAndViewModels(this MauiAppBuilder builder)
	{
        builder.Services.AddTransient<SignInPage, SignInViewModel>();
        builder.Services.AddTransient<AccountPage, AccountVm>();

	    builder.Services.AddTransient<HomePage, HomeViewModel>();
	    builder.Services.AddTransient<InspectionCollectionPage, InspectionCollectionVm>();
        
	    builder.Services.AddTransientWithRoute<OrdersPage, OrdersVm>();
	    builder.Services.AddTransientWithRoute<ForgotPasswordPage, ForgotPasswordVm>();
	    builder.Services.AddTransientWithRoute<DeleteAccountPage, DeleteAccountVm>();
	    builder.Services.AddTransientWithRoute<ProfilePage, ProfileVm>();
	    builder.Services.AddTransientWithRoute<RegisterPage, RegisterViewModel>();
	    builder.Services.AddTransientWithRoute<UpdatePasswordPage, UpdatePasswordVm>();
	    builder.Services.AddTransientWithRoute<VendorPage, VendorViewModel>();
	    builder.Services.AddTransientWithRoute<AboutPage, AboutViewModel>();

	    builder.Services.AddTransientWithRoute<AppInfoPage, AppInfoViewModel>();
	    builder.Services.AddTransientWithRoute<ContactPage, ContactVm>();
	    builder.Services.AddTransientWithRoute<OrderDecisionEmailPage, OrderDecisionEmailVm>();
	    builder.Services.AddTransientWithRoute<EditInspectionPage, EditInspectionPageViewModel>();
	    builder.Services.AddTransientWithRoute<EditGuestInspectionPage, EditGuestInspectionPageViewModel>();
	    Routing.RegisterRoute(nameof(EmailPage), typeof(EmailPage));

		return builder;
	}

	private static MauiAppBuilder RegisterViews(this MauiAppBuilder builder)
	{
		
		 builder.Services.AddTransient<SelNewBookingView>();
		 builder.Services.AddTransient<SelProductionView, SelProductionViewModel>();
		 builder.Services.AddTransient<SelInspView, SelInspViewModel>();
		 builder.Services.AddTransient<EditProductView, EditProductViewModel>();
		 builder.Services.AddTransient<EditTextView, EditTextViewModel>();
		 builder.Services.AddTransient<EditDecisionMessageView, EditDecisionMessageViewModel>();
		 builder.Services.AddTransient<EditVendorView, EditVendorViewModel>();
		 builder.Services.AddTransient<EditContactView, EditContactViewModel>();
		 builder.Services.AddTransient<SelVendorView, SelVendorViewModel>();
		 builder.Services.AddTransient<SelCountryView, SelCountryViewModel>();
		 builder.Services.AddTransient<SelSendCopyView, SelSendCopyViewModel>();
		 builder.Services.AddTransient<SelServiceTypeView, SelServiceTypeViewModel>();
		 builder.Services.AddTransient<SelDecisionContactView, SelDecisionContactViewModel>();
		 builder.Services.AddTransient<InspectionCollectionPopupPage, InspectionCollectionPopupVm>();

		return builder;
	}
	
	
	
	
	
	private static MauiAppBuilder RegisterViewModels(this MauiAppBuilder builder)
	{
		builder.Services.AddSingleton<IInspectionSegmentServiceFactory, InspectionSegmentServiceFactory>();
		return builder;
	}
	
	
	private static IServiceCollection AddTransientWithRoute<TPage, TViewModel>(this IServiceCollection services, string prefix = "")
		where TViewModel : ViewModelBase
		where TPage : ContentPageBase<TViewModel>
	{
		if (string.IsNullOrEmpty(prefix))
		{
			return services.AddTransientWithShellRoute<TPage, TViewModel>(typeof(TPage).Name);
		}
		else
		{
			var route = Path.Combine(prefix, typeof(TPage).Name);

			return services.AddTransientWithShellRoute<TPage, TViewModel>(route);
		}
	}
	
	private static IServiceCollection AddSingletonWithRoute<TPage, TViewModel>(this IServiceCollection services, string prefix = "")
		where TViewModel : ViewModelBase
		where TPage : ContentPageBase<TViewModel>
	{
		if (string.IsNullOrEmpty(prefix))
		{
			return services.AddSingletonWithShellRoute<TPage, TViewModel>(typeof(TPage).Name);
		}
		else
		{
			var route = Path.Combine(prefix, typeof(TPage).Name);

			return services.AddSingletonWithShellRoute<TPage, TViewModel>(route);
		}
	}
}

global using AppEnvironment = CyleVia.PortalApp.Services.AppEnvironment;

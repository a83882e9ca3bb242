/*
 * Exposes the current user service and a call that rebuilds dependencies, optionally with mock
 * implementations.
 */
using CyleVia.PortalApp.Services.User;
using static CyleVia.PortalApp.Constants;

namespace CyleVia.PortalApp.Services.AppEnvironment;

public interface IAppEnvironmentService
{
    IUserService UserService { get; }

    void UpdateDependencies(bool useMockServices);
}

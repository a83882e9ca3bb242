/*
 * Switches the user service between a mock and a real implementation. Both are injected once, and
 * UpdateDependencies picks which of them UserService exposes.
 */
using CyleVia.PortalApp.Services.User;

namespace CyleVia.PortalApp.Services.AppEnvironment;

public class AppEnvironmentService : IAppEnvironmentService
{
    private readonly IUserService _mockUserService;
    private readonly IUserService _userService;

    public AppEnvironmentService(IUserService mockUserService, IUserService userService)
    {
        _mockUserService = mockUserService;
        _userService = userService;
    }

    /// <summary>
    /// Null until UpdateDependencies has run, so callers must call that first.
    /// </summary>
    public IUserService UserService { get; private set; }

    public void UpdateDependencies(bool useMockServices)
    {
        UserService = useMockServices ? _mockUserService : _userService;
    }
}

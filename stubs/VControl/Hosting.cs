// Stand-in for the VControl library's host setup: UseVControl. The real one registers icon fonts and handler
// tweaks; no font files exist here and plain MAUI handlers are enough, so it only hands the builder back.
namespace VControl;

public static class VControlBuilderExtensions
{
    public static MauiAppBuilder UseVControl(this MauiAppBuilder builder) => builder;
}

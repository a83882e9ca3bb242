/*
 * Holds instruction, weight and width as strings; WidthVisible is set independently of Width.
 */
namespace CyleVia.PortalApp.ViewModels.Models;

public class OrderSpecialItemM
{
    public string Instruction { get; set; }
    public string Weight { get; set; }
    public string Width { get; set; }
    public bool WidthVisible { get; set; }
}

/*
 * Describes an inspection segment by its display text, status and styling fields plus an
 * Inspection payload, alongside a separate key/value payload that stores raw bytes with a type tag
 * and offers string and typed accessors.
 */
using CyleVia.PortalApp.Models.Inspections;

namespace CyleVia.PortalApp.Core.Models.Entities
{
    public interface IInspectionSegment
    {
        string Title { get; set; }
        string Type { get; set; }
        string Status { get; set; }
        string Desc { get; set; }
        string Icon { get; set; }
        string Color { get; set; }
        Inspection Payload { get; set; }
    }
    public interface IInspectionSegmentPayload
    {
        string Key { get; set; }
        string StringValue { get; }
        byte[] Value { get; set; }
        string ValueType { get; set; }
        T GetConcreteValue<T>() where T : struct;
        string GetStringValue();
        void SetStringValue(string value);
    }
}

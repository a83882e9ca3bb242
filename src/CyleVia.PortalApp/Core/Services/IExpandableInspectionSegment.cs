/*
 * Exposes a segment's expanded flag and an event carrying expansion changes.
 */
using System;

namespace CyleVia.PortalApp.Core.Services
{
    public interface IExpandableInspectionSegment
    {
        bool IsExpanded { get; }
        event EventHandler<ExpandedChangedEventArgs> OnExpandedChanged;
    }
}

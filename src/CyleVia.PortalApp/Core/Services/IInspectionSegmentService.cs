/*
 * Contract for the object behind one inspection segment: it holds the segment, its state and a
 * read-only view of its container, and exposes each action both as a bindable command and as a
 * method. It is also draggable and disposable.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System;
using System.Threading.Tasks;
using CyleVia.PortalApp.Core.Models.Entities;

namespace CyleVia.PortalApp.Core.Services
{
    public interface IInspectionSegmentService : IDraggableItem, IDisposable
    {
        IInspectionSegment InspectionSegment { get; set; }
        Command Submit { get; set; }
        Command AfterSubmit { get; set; }
        Command Create { get; set; }
        AsyncRelayCommand CreateAsync { get; set; }
        AsyncRelayCommand<object> SubmitAsync { get; set; }
        Command Remove { get; set; }
        Command GoToState { get; set; }
        InspectionSegmentState InspectionSegmentState { get; set; }
        IReadOnlyInspectionSegmentServiceContainer Container { get; set; }
        void SubmitAction(object obj);
        void AfterSubmitAction(object obj);
        void CreateAction(object obj);
        Task CreateActionAsync();
        Task SubmitActionAsync(object obj);
        void RemoveAction(object obj);
        void GoToStateAction(object obj);
        bool IsExpanded { get; set; }
        bool IsShow { get; set; }
        bool IsCreatingReInspection { get; set; }
        /// <summary>
        /// Assembling and Validate take their argument by ref, so an implementation can replace the
        /// object or change the flag the caller sees.
        /// </summary>
        void Assembling(ref object obj);
        void Validate(ref bool isValid);
        Task LoadAllLog();
    }
}

using System.Net.Http;
using PropertyChanged;
using MelnoMex.Common.Client.API.Dependencies;
using MelnoMex.Common.Client.Services.Popups;
using MelnoMex.Interfaces.Client.API.Core.Dependencies;
using BelvoVio.Client.Services.API.V1_1;
using BelvoVio.Client.Services.Dependencies.MVVM.PageService;
using Rxns.Logging;
using Rxns.NewtonsoftSerialization;
using Rxns.Interfaces;
using BelvoVio.Client.Services.Dependencies.Themeing;

using BelvoVio.Client.ViewModels;

namespace BelvoVio
{
    /// <summary>
    /// Fody adds INotifyPropertyChanged at build time, so each setter raises PropertyChanged when
    /// its value changes and bound list rows stay current.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class SelectPageItem
    {
        public int Id { get; set; }

        public bool IsSelected { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Events raised here reach no one, since nothing can subscribe before construction ends.
        /// </summary>
        public SelectPageItem(int id, bool isSelected, string title)
        {
            Id = id;
            IsSelected = isSelected;
            Title = title;
        }
    }
}

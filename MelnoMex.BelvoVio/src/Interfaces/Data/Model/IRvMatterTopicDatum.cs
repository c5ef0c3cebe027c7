using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// One value within a matter topic.
	/// </summary>
    public interface IRvMatterTopicDatum 
	{
        [StringLength(254)]
        string TopicCategory { get; }

        string StringValue { get; }

        int? SortOrder { get; }

        DateTime? DateValue { get; }
     }   
}

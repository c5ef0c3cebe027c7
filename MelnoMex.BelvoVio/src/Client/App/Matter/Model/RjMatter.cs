/*
 * A matter record keyed by its file number. The constructor sets only the file number, so Details,
 * Relationships and Topics stay null until assigned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using MelnoMex.BelvoVio.Client.App.Matter.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RjMatter
    {
        public string FileNumber { get; set; }

        public RjMatterDetails Details { get; set; }

        public List<RjMatterRelationship> Relationships { get; set; }

        public List<RjTopic> Topics { get; set; }

        public RjMatter(string fileNumber)
        {
            FileNumber = fileNumber;
        }
    }
}

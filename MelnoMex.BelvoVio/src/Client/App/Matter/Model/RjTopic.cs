/*
 * Mutable record of one topic: a topic string, a description, a double sort order and a list of
 * RjTopicData entries.
 */
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjTopic {

        String _Topic;
        String _Description;
        public int ID { get; set; }
        public String Topic {
            get { return this._Topic; }
            set { this._Topic = value; }
        }
        public String Description {
            get { return this._Description; }
            set { this._Description = value; }
        }
        public double SortOrder { get; set; }
        /// <summary>
        /// Null until assigned; no list is created here.
        /// </summary>
        public List<RjTopicData> TopicData { get; set; }
    }
}

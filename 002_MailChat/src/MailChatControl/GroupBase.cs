/*
 * A named group whose members are kept as one ;-separated string of mail addresses; setting it
 * notifies bound views, and AtList turns it into the list of members who can be mentioned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MailChatControl
{
    /// <summary>
    /// 群：名称和成员
    /// </summary>
    public class GroupBase : NotifyPropertyClass
    {
        private string mGroupMembers = "";

        public string Name { get; set; }

        /// <summary>
        /// 成员的邮箱，用 ; 分隔
        /// </summary>
        public string GroupMembers
        {
            get { return mGroupMembers; }
            set { SetPropertyValue(ref mGroupMembers, value); }
        }

        /// <summary>
        /// The members one can @: mail address → name (the part before '@').
        /// </summary>
        public Dictionary<string, string> AtList
        {
            get
            {
                return GroupMembers.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(m => m.Trim()).Where(m => m.Length > 0).Distinct()
                    .ToDictionary(m => m, m => m.Split('@')[0]);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

/*
 * Holds the data types for inbox messages: a Head for list entries, a Body for full content, and
 * the TYPE and State enums they use.
 */
using UnityEngine;


public class MessageData
{
    /**
     * ニュース種別
     */
	public enum TYPE {
	    NO,
	    INFO_N,
	    INFO_S,
	    INFO_A,
        GHOST,
        INVITE,
        MAIL,
		MAX
	}

    public class Head
    {
        public string	id;
        public TYPE		type;
        public State	state;
        public string	from;
        public string	title;
        public long		receiveTime;
        public long		limitTime;
        public int		rewardStdId;
        public int		rewardNum;
        public string	fileIcon;

        /// <summary>
        /// isReaded and rewardAccepted both become true once state is Accept or Delete; New counts
        /// as neither.
        /// </summary>
        public bool isReaded
        {
            get{ return state == State.Accept || state == State.Delete; }
        }

        public bool rewardAccepted
        {
            get{ return state == State.Accept || state == State.Delete; }
        }
    }

    public class Body
    {
        public string	id;
        public bool		canDelete;
        public string	body;
        public int		rewardStdId;
        public int		rewardNum;
        public GameData.Reward reward;
    }

    /// <summary>
    /// The explicit values skip 1, so integers cast to State must use these numbers.
    /// </summary>
    public enum State
    {
        New         = 0,
        Accept      = 2,
        Delete      = 3
    }
}

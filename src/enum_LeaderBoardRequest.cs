/*
 * Kinds of leaderboard request: friends, global, around user, users.
 */
using UnityEngine;


public enum enum_LeaderBoardRequest { Friends, Global, GlobalAroundUser,FriendsAroundUser,Users}

/*
 * Declares seven named callback types. Each only hands its Action<string> to StringCallback and
 * adds nothing, so each use site gets its own type while sharing one behaviour.
 */
using System;

public class GetCardsCallback : StringCallback
{
	public GetCardsCallback(Action<string> p_handler) : base(p_handler)
	{
	}
}

public class GetNearbyClubListCallback : StringCallback
{
	public GetNearbyClubListCallback(Action<string> p_handler) : base(p_handler)
	{
	}
}

public class OpenChatRoomCallback : StringCallback
{
	public OpenChatRoomCallback(Action<string> p_handler) : base(p_handler)
	{
	}
}

public class PickItemCallback : StringCallback
{
	public PickItemCallback(Action<string> p_handler) : base(p_handler)
	{
	}
}

public class PreviewEvolveCallback : StringCallback
{
	public PreviewEvolveCallback(Action<string> p_handler) : base(p_handler)
	{
	}
}

public class QuitClubCallback : StringCallback
{
	public QuitClubCallback(Action<string> p_handler) : base(p_handler)
	{
	}
}

public class SearchClubByNameCallback : StringCallback
{
	public SearchClubByNameCallback(Action<string> p_handler) : base(p_handler)
	{
	}
}

/// <summary>
/// One rewarded-video provider, as Ads drives it: a request loads a video, PlayVideo shows the
/// loaded one.
/// </summary>
public interface IAds
{
	bool isVideoPlayable { get; }

	void VideoRequest();

	void PlayVideo();
}

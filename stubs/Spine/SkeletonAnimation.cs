// Stand-in for the Spine runtime's SkeletonAnimation component: the skeleton of the JSON the scene
// sets, and its animation state advanced every frame.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public TextAsset skeletonJSON;
	/// <summary>
	/// The animation that loops from the start.
	/// </summary>
	public string startAnimation = "";

	public Spine.Skeleton skeleton { get; private set; }
	public Spine.AnimationState state { get; private set; }

	/// <summary>
	/// The name of the current animation.
	/// </summary>
	public string AnimationName
	{
		get { return state.Current != null && state.Current.Animation != null ? state.Current.Animation.Name : null; }
	}

	private void Awake()
	{
		Spine.SkeletonData data = Spine.SkeletonData.FromJson(skeletonJSON.text);
		skeleton = new Spine.Skeleton(data);
		state = new Spine.AnimationState(data);
		if (startAnimation != "")
		{
			state.SetAnimation(0, startAnimation, true);
		}
	}

	private void Update()
	{
		Update(Time.deltaTime);
	}

	public void Update(float delta)
	{
		state.Update(delta);
	}

	public override string ToString()
	{
		var attachments = System.Linq.Enumerable.Where(skeleton.Slots, s => s.attachment != null);
		return "skeleton " + AnimationName + ": " + string.Join(" ", System.Linq.Enumerable.Select(attachments, s => s.attachment.Name));
	}
}

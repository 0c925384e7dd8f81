/*
 * Joint, motion and objective kinds, each given an explicit number starting at zero.
 */
namespace BioIK
{
	public enum JointType
	{
		Rotational = 0,
		Translational = 1
	}

	public enum MotionType
	{
		Instantaneous = 0,
		Realistic = 1
	}

	public enum ObjectiveType
	{
		Position = 0,
		Orientation = 1,
		LookAt = 2,
		Distance = 3,
		Displacement = 4,
		JointValue = 5,
		Projection = 6
	}
}

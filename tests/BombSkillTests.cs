/*
 * Checks the BombSkillTest scene. Key Alpha1 lifts both listed bombs to height 3 in front of the
 * Arrow target with gravity off. A second press a frame later turns gravity back on without moving
 * them in that frame.
 */
using UnityEngine;
using Xunit;

public class BombSkillTests
{
	const string Scene = @"
scene BombSkillTest
object Arrow
object Bomb1 Rigidbody
object Bomb2 Rigidbody
set m_target Arrow
set m_bombs Bomb1
set m_bombs Bomb2
frames 2
";

	[Fact]
	public void KeyOneLiftsTheBombsInFrontOfTheArrowThenDropsThemAFrameLater()
	{
		var host = new Host(Scene);
		var arrow = host.script.Find("Arrow").transform;
		arrow.rotation = Quaternion.Euler(30, 90, 0);
		host.Run("key Alpha1\nframes 1");
		var first = host.script.Find("Bomb1").transform.position;
		foreach (var name in new[] { "Bomb1", "Bomb2" }) {
			var pos = host.script.Find(name).transform.position;
			// With a yaw of 90 degrees the arrow faces +x, so the expected centre is 5 units along
			// x. The 30 degree pitch does not enter the expected centre or height.
			var centre = arrow.position + new Vector3(5, 0, 0);
			Assert.Equal(3f, pos.y, 3);
			Assert.InRange(pos.x - centre.x, -1f, 1f);
			Assert.InRange(pos.z - centre.z, -1f, 1f);
			Assert.False(host.Get<Rigidbody>(name).useGravity);
		}
		host.Run("key Alpha1\nframes 1");
		Assert.True(host.Get<Rigidbody>("Bomb1").useGravity);
		Assert.Equal(first, host.script.Find("Bomb1").transform.position);
	}
}

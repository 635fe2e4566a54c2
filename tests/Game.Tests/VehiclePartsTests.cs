/*
 * Builds a turret and a wheeled car by hand in a loaded scene, then checks after each frame how
 * SciFiTurret aims its part and how WheelAnimator steers and spins the wheels it is given.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules of the turret and wheel parts that the vehicles' jobs rest on.</summary>
public class VehiclePartsTests
{
    /// <summary>
    /// Makes an empty child at a local offset under the parent, to serve as a turret or wheel part.
    /// </summary>
    static GameObject Part(string name, Transform parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    [Fact]
    public void TurretTurnsToFaceItsTargetKeepingItsTiltAndHoldsStillWithoutOne()
    {
        TestGame.Start("GameOver");
        var gun = new GameObject("Gun");
        var turret = gun.AddComponent<SciFiTurret>();
        turret.turret = Part("part", gun.transform, Vector3.zero).transform;
        var enemy = new GameObject("Enemy");
        enemy.transform.position = new Vector3(10, 3, 0);
        turret.SetRaiseBy(90);
        turret.target = enemy.transform;
        Engine.Frame();
        // The model stands up about x, so its front is its -y axis.
        Vector3 front = turret.turret.rotation * Vector3.down;
        // The enemy sits 3 above the gun, yet the front lies flat along +x, so the turret turns
        // only about the vertical and keeps its 90 raise.
        Assert.True(Vector3.Distance(front, Vector3.right) < 0.01f, front.ToString());

        // With no target the last aim holds rather than resetting.
        turret.target = null;
        Engine.Frame();
        Assert.True(Vector3.Distance(turret.turret.rotation * Vector3.down, Vector3.right) < 0.01f);
    }

    [Fact]
    public void FrontWheelsSteerAndAllWheelsSpinMirroredBySide()
    {
        TestGame.Start("GameOver");
        var car = new GameObject("Car");
        var animator = car.AddComponent<WheelAnimator>();
        Transform front = Part("FrontLeft", car.transform, new Vector3(-1, 0, 1)).transform;
        Transform rear = Part("RearRight", car.transform, new Vector3(1, 0, -1)).transform;
        animator.wheels = new[]
        {
            new AnimatedWheel { transform = front, front = true, side = WheelSide.Left },
            new AnimatedWheel { transform = rear, front = false, side = WheelSide.Right },
        };
        animator.steerAngle = 20;
        animator.speed = 60;
        Engine.Frame();
        Engine.Frame();

        // The two parents differ in yaw, so the animator sets a pivot between each wheel and the
        // car, and only the front pivot takes the 20 steer.
        Assert.Equal(20, front.parent.localEulerAngles.y, 2);
        Assert.Equal(0, rear.parent.localEulerAngles.y, 2);
        Assert.Equal(new Vector3(-1, 0, 1), front.position);
        Assert.Equal(2f, front.localEulerAngles.x, 2);
        // The right wheel spins the other way, -2, which Euler angles report as 358.
        Assert.Equal(358f, rear.localEulerAngles.x, 2);
    }
}

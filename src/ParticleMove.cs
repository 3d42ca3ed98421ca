/*
 * Pulls the attached particles toward the ball once the static isParticleMove flag is set, which
 * MyGameManager does on reaching the destination. In each Update while the flag holds, the live
 * particles are copied out, each is moved toward the ball's position in this object's local space,
 * and they are written back. Emission is then turned off.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleMove : MonoBehaviour
{
    //控制移动速度
    public float speed = 1f;
    //定义并获得粒子系统
    private ParticleSystem particleSystem;
    //定义并获得目标物体的Transform
    public Transform targetTransform;
    //定义控制粒子特效的布尔值
    public static bool isParticleMove;

    private ParticleSystem.Particle[] particles;
    private Vector3 targetPosition;

    private void Awake()
    {
        //目标物体的position就是小球的
        targetTransform = GameObject.Find("Sphere").GetComponent<Transform>();
        //获得粒子系统并播放
        particleSystem = GetComponent<ParticleSystem>();
        // The flag is static and would otherwise keep its value from the previous scene.
        isParticleMove = false;
        particleSystem.Play();
    }

    private void Update()
    {
        if (isParticleMove)
        {
            //创建和设置的粒子数组长度应该等于粒子系统的最大粒子数（包含状态未激活的粒子）
            particles = new ParticleSystem.Particle[particleSystem.main.maxParticles];
            //需要将目标物体position转换到粒子系统的坐标系中
            Vector3 v3Position = targetTransform.TransformPoint(Vector3.zero);
            targetPosition = transform.InverseTransformPoint(v3Position);
            //获取当前时刻处于激活态的粒子数，并将属性赋给 particles 数组，particles 数组会被重新赋值，所以先进行赋值处理再设置粒子位置
            int aliveNumber = particleSystem.GetParticles(particles);
            //设置每个激活的粒子的位置
            for (int i = 0; i < aliveNumber; i++)
            {
                // Vector3.Lerp clamps speed to 0 to 1. At the default of 1 each particle jumps
                // straight to the target, while 0.1 closes a tenth of the gap each frame.
                particles[i].position = Vector3.Lerp(particles[i].position, targetPosition, speed);
            }
            //将设置好的参数赋值给粒子系统里的粒子
            particleSystem.SetParticles(particles, aliveNumber);

            var em = particleSystem.emission;
            em.enabled = false;
        }
    }

    private void SetTargetParticle()
    {
        //创建和设置的粒子数组长度应该等于粒子系统的最大粒子数（包含状态未激活的粒子）
        particles = new ParticleSystem.Particle[particleSystem.main.maxParticles];
        ParticleSystem.MainModule main = particleSystem.main;
        main.simulationSpace = ParticleSystemSimulationSpace.Custom;
        main.customSimulationSpace = targetTransform;
    }
}

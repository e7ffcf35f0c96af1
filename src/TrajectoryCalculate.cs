/*
 * Predicts where a body will be after a given time under constant gravity, for a pushing force or
 * a starting velocity. Both methods use p = v·t + ½·g·scale·t² added to the start point. Force
 * first turns the force into a velocity by applying it for one fixed physics step. Velocity
 * instead uses the given velocity and subtracts a drag term.
 */
using UnityEngine;


    /// <summary>
    /// 軌跡計算クラス
    /// </summary>
    public static class TrajectoryCalculate {
        /// <summary>
        /// 加速度力を作用させたとき
        /// </summary>
        /// <param name="start">初期位置</param>
        /// <param name="force">加速度力</param>
        /// <param name="mass">質量</param>
        /// <param name="gravity">重力</param>
        /// <param name="gravityScale">重力適用値</param>
        /// <param name="time">経過秒数</param>
        /// <returns>位置</returns>
        public static Vector3 Force(Vector3 start, Vector3 force, float mass, Vector3 gravity, float gravityScale, float time) {
            // 初速度(速度)=加速度*時間...(f1)
            float vx = force.x / mass * Time.fixedDeltaTime;
            // Force divided by mass over one fixed step: force.y 500, mass 1 and a 0.02 s step
            // give vy = 10. A mass of zero makes the components infinite or NaN.
            float vy = force.y / mass * Time.fixedDeltaTime;
            float vz = force.z / mass * Time.fixedDeltaTime;

			// 重力加速度:物体性質依存しない
			
            // 到着距離=初速度(速度)*時間+1/2*加速度(9.8(m/s^2):重力)*時間^2...(f2)
            float x = gravity.x * 0.5f * gravityScale;
            // Half the scaled gravity, the coefficient of t² in the position formula.
            float y = gravity.y * 0.5f * gravityScale;
            float z = gravity.z * 0.5f * gravityScale;
            // With vy 10, gravity.y −9.81, scale 1 and time 1, pY = 10 − 4.905 = 5.095.
            float pX = vx * time + x * Mathf.Pow( time ,2);
            float pY = vy * time + y * Mathf.Pow( time ,2);
            float pZ = vz * time + z * Mathf.Pow( time ,2);
            return start + new Vector3(pX, pY, pZ);
        }
        /// <summary>
        /// 速度を作用させたとき
        /// </summary>
        /// <param name="start">初期位置</param>
        /// <param name="velocity">速度</param>
        /// <param name="gravity">重力</param>
        /// <param name="gravityScale">重力適用値</param>
        /// <param name="drag">抵抗係数</param>
        /// <param name="time">経過秒数</param>
        /// <returns>位置</returns>
        public static Vector3 Velocity(Vector3 start, Vector3 velocity, Vector3 gravity, float gravityScale, float drag, float time) {
            // 1/2*重力加速度*重力適用値
            float x = gravity.x * 0.5f * gravityScale;
            // Same half-gravity coefficient as in Force.
            float y = gravity.y * 0.5f * gravityScale;
            float z = gravity.z * 0.5f * gravityScale;
            // 抵抗係数の値によって力の移動を制御する。
            Vector3 dragValue = velocity * 0.314159f * drag * Mathf.Pow(time, 2);
            // 到着距離=初速度(速度)*時間+1/2*加速度(9.8(m/s^2):重力)*時間^2 - 抵抗係数の値...(f14)　※抵抗を加えた
            float pX = velocity.x * time + x * Mathf.Pow(time, 2) - dragValue.x;
            // The drag term also grows with t², so velocity.y 10, gravity.y −9.81, drag 1 and time
            // 1 give 5.095 − 3.14159 = 1.95341; drag 0 leaves 5.095.
            float pY = velocity.y * time + y * Mathf.Pow(time, 2) - dragValue.y;
            float pZ = velocity.z * time + z * Mathf.Pow(time, 2) - dragValue.z;
            return start + new Vector3(pX, pY, pZ);
        }
}

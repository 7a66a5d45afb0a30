/*
 * Fills the track under this object with random obstacles once at start, using three prefabs
 * loaded from Resources in Awake. Each of 13 rows, 25 units apart along Z from -150 to 150, gets
 * either one JumpOrRool obstacle or a random mix of Jump1 and Jump2 across five X positions.
 */
using UnityEngine;
/// <summary>
/// 随机生成障碍物
/// </summary>
public class BirthObstacle : MonoBehaviour
{
	private GameObject Jump1;
	private GameObject Jump2;
	private GameObject jumpOrRoll;

	private void Awake()
	{
		Jump1 =Resources.Load<GameObject>("Obstacles/Jump1");
		Jump2 = Resources.Load<GameObject>("Obstacles/Jump2");
		jumpOrRoll = Resources.Load<GameObject>("Obstacles/JumpOrRool");
	}
	void Start()
	{
		CreateObstacle();
		Application.targetFrameRate = 60;//apk用来最佳查看模型
	}
	/// <summary>
	/// 间距25
	/// </summary>
	void CreateObstacle()
	{
		for(int z=-150;z<=150;z+=25)
		{
			// Range(1, 5) gives 1..4, so one row in four gets a single JumpOrRool at x = 0 and
			// nothing else.
			if (Random.Range(1, 5) == 1)//概率出现
			{
				 GameObject obstacle = Instantiate(jumpOrRoll);
				obstacle.transform.SetParent(transform);
				obstacle.transform.position = new Vector3(0, obstacle.transform.position.y, z);
			}
			else
			{
				for(int x=-10;x<=10;x+=5)
				{
					// Each column at x = -10, -5, 0, 5, 10 spawns with chance 6/10 (values 5..10),
					// then picks Jump2 or Jump1 at even odds; Y comes from the prefab, and the
					// world position is set after parenting.
					if (Random.Range(1, 11) > 4)//概率出现
					{
						if (Random.Range(1, 3) == 1)
						{
							GameObject obstacle = Instantiate(Jump2);
							obstacle.transform.SetParent(transform);
							obstacle.transform.position = new Vector3(x, obstacle.transform.position.y, z);
						}
						else
						{
							 GameObject obstacle = Instantiate(Jump1);
							obstacle.transform.SetParent(transform);
							obstacle.transform.position = new Vector3(x, obstacle.transform.position.y, z);
						}
					}
				}
			
			}
		}
	}
}

/*
 * Runs a 3×3 sliding puzzle of BoxMove blocks. map mirrors the grid, and vacancyX and vacancyY
 * track the cell of the vacancy block, which starts at the center. Each move swaps that block with
 * a neighbour: the neighbour slides into the vacancy's cell and the vacancy block slides the
 * opposite way. Moves are refused while any block is still moving or while the vacancy's
 * CheckCollider reports a collision.
 */
using UnityEngine;
public class Level2Controller : MonoBehaviour
{
    public BoxMove[] row1 = new BoxMove[3];
    public BoxMove[] row2 = new BoxMove[3];
    public BoxMove[] row3 = new BoxMove[3];

    BoxMove[][] map = new BoxMove[3][];
    BoxMove vacancy;
    int vacancyX = 1;
    int vacancyY = 1;

    // Start is called before the first frame update
    void Start()
    {
        map[0] = row1;
        map[1] = row2;
        map[2] = row3;

        // map[1][1] keeps this block only until the first move, which overwrites that cell; from
        // then on only the vacancy field tracks it.
        vacancy = map[1][1];
    }

    public void Up()
    {
        if (!IsPlayerInVacancy() && CheckAllBox() && vacancyY < 2)
        {
            // Example with the vacancy at (1,1): vacancyY becomes 2, the block at map[2][1] slides
            // into row 1 and is stored at map[1][1], and map[2][1] becomes null to mark the
            // vacancy's new cell.
            map[++vacancyY][vacancyX].MoveUp();
            map[vacancyY - 1][vacancyX] = map[vacancyY][vacancyX];
            map[vacancyY][vacancyX] = null;

            vacancy.MoveDown();
        }
    }

    public void Down()
    {
        if (!IsPlayerInVacancy() && CheckAllBox() && vacancyY > 0)
        {
            map[--vacancyY][vacancyX].MoveDown();
            map[vacancyY + 1][vacancyX] = map[vacancyY][vacancyX];
            map[vacancyY][vacancyX] = null;

            vacancy.MoveUp();
        }
    }

    public void Left()
    {
        if (!IsPlayerInVacancy() && CheckAllBox() && vacancyX < 2)
        {
            map[vacancyY][++vacancyX].MoveLeft();
            map[vacancyY][vacancyX - 1] = map[vacancyY][vacancyX];
            map[vacancyY][vacancyX] = null;

            vacancy.MoveRight();
        }
    }

    public void Right()
    {
        if (!IsPlayerInVacancy() && CheckAllBox() && vacancyX > 0)
        {
            map[vacancyY][--vacancyX].MoveRight();
            map[vacancyY][vacancyX + 1] = map[vacancyY][vacancyX];
            map[vacancyY][vacancyX] = null;

            vacancy.MoveLeft();
        }
    }

    /// <summary>
    /// 检测是否所有Box全部停止
    /// </summary>
    /// <returns>所有Box者否停止移动</returns>
    private bool CheckAllBox()
    {
        // Null cells are skipped, since the vacancy's cell holds null after the first move.
        for (int i = 0; i < 3; i++)
        {
            foreach (var item in map[i])
            {
                if (item != null && item.isMove)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 玩家是否正在空缺位置
    /// </summary>
    /// <returns>玩家是否在空缺位置配置</returns>
    bool IsPlayerInVacancy()
    {
        CheckCollider check = vacancy.gameObject.GetComponent<CheckCollider>();
        print("Player In Vacancy"+check.CheckCollide());
        return check.CheckCollide();
    }
}

/*
 * REST task that requests one page of the position list, sending pageSize and pageIndex to
 * position/positionList.
 */
using ZENLELIA.Windows.ServerApi;
 
namespace Renveto.IMUILib.position.Task
{
    class PositionTask : QyImRestTask
    {
        public PositionTask(int  pageSize,int pageIndex)
            : base("https://qyim.example/", "position/positionList")
        {
            Param("pageSize", pageSize)
                .Param("pageIndex", pageIndex);
        }
    }
}

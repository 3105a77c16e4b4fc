namespace PelmeLix
{
    public interface IAirWallComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 创建空气墙
        /// </summary>
        /// <param name="info"></param>
        void CreatWall(AirWallInfo info);
        /// <summary>
        /// 删除空气墙
        /// </summary>
        /// <param name="info"></param>
        void DeleteAirWall(AirWallInfo info);
    }
}

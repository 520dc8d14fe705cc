/*
 * The data context of the schedule tables, with the generic helpers that the DAOs call. The
 * connection string comes from the SCHEDULE_DB environment variable and defaults to the MariaDB
 * database server that db/start starts on this machine. EF creates the database and its tables
 * from the model when the database is missing.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using FENROMEX.Contract;
using HMQ.Contract;
using MySql.Data.Entity;
using Schedule.Contract;
using Schedule.Contract.Models.SchSYRIRO;
using Sec.Contract.Models;

namespace Schedule.DAL
{
    /// <summary>
    /// 数据上下文
    /// </summary>
    [DbConfigurationType(typeof(MySqlEFConfiguration))]
    public class PortalContext : DbContext
    {
        /// <summary>
        /// Runs once, before the first use of the type, so the database check happens once per
        /// process; the instance created inside does not run it again.
        /// </summary>
        static PortalContext()
        {
            // .NET Core ships only a few encodings by default; this makes the legacy code pages
            // available to any library that asks for one by name.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // The connector cannot read the utf8mb3 columns of EF's migration history, so the
            // model check that reads them is left out and only a missing database is created.
            Database.SetInitializer<PortalContext>(null);
            using (var context = new PortalContext())
            {
                context.Database.CreateIfNotExists();
            }
        }

        /// <summary>
        /// SCHEDULE_DB, when set, replaces the whole default connection string.
        /// </summary>
        public PortalContext()
            : base(Environment.GetEnvironmentVariable("SCHEDULE_DB") ?? "server=127.0.0.1;port=3306;database=schedule;uid=schedule;pwd=schedule")
        {
        }

        public DbSet<ScheduleOrder> ScheduleOrders { get; set; }
        public DbSet<ScheduleOrderIP> ScheduleOrderIPs { get; set; }
        public DbSet<TaskDB> Tasks { get; set; }
        public DbSet<TaskLog> TaskLogs { get; set; }
        public DbSet<SchAnnualInspectionPlan> AnnualInspectionPlans { get; set; }
        public DbSet<SchMonthlyInspectionPlan> MonthlyInspectionPlans { get; set; }
        public DbSet<SchInspectTask> InspectTasks { get; set; }
        public DbSet<ROperator> Operators { get; set; }
        public DbSet<Device> Devices { get; set; }
        public DbSet<Part> Parts { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Properties<string>().Configure(c => c.IsUnicode(false));
            // Principal is many-to-many with no inverse on ROperator; the pairs live in
            // TaskPrincipal, so deleting a task drops its pairs while the operators stay, as the
            // task tests check.
            modelBuilder.Entity<TaskDB>().HasMany(t => t.Principal).WithMany().Map(m => m.ToTable("TaskPrincipal"));
        }

        /// <summary>
        /// A null filter keeps every row, and includes is a comma-separated list of navigation
        /// names, each trimmed, so "Maker, Publisher" loads both.
        /// </summary>
        private IQueryable<T> Query<T>(Expression<Func<T, bool>> filter, string includes) where T : class
        {
            IQueryable<T> query = Set<T>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            if (!String.IsNullOrEmpty(includes))
            {
                foreach (string include in includes.Split(','))
                {
                    query = query.Include(include.Trim());
                }
            }
            return query;
        }

        /// <summary>
        /// 获取满足条件的所有记录，includes为逗号分隔的导航属性名
        /// </summary>
        public List<T> FindAll<T>(Expression<Func<T, bool>> filter = null, string includes = null) where T : class
        {
            return Query(filter, includes).ToList();
        }

        /// <summary>
        /// 按主键获取记录
        /// </summary>
        public T Find<T>(params object[] keyValues) where T : class
        {
            // EF answers from the entities this context already tracks and queries only on a miss;
            // key values go in key order, and null comes back when no row has the key.
            return Set<T>().Find(keyValues);
        }

        /// <summary>
        /// 获取满足条件的第一条记录，没有时为null
        /// </summary>
        public T First<T>(Expression<Func<T, bool>> filter, string includes = null) where T : class
        {
            return Query(filter, includes).FirstOrDefault();
        }

        /// <summary>
        /// 分页获取满足条件的记录，页码从1开始
        /// </summary>
        public PagedList<T> FindAllByPage<T, TKey>(Expression<Func<T, bool>> filter, Expression<Func<T, TKey>> orderBy, int pageSize, int pageIndex, string includes = null) where T : class
        {
            IQueryable<T> query = Query(filter, includes);
            // EF6 pages only sorted input, hence OrderBy before Skip. pageSize comes before
            // pageIndex here: pageIndex 3 with pageSize 10 skips 20 rows and takes rows 21 to 30.
            List<T> items = query.OrderBy(orderBy).Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList();
            // Count runs as a second query over the unpaged filter, so TotalCount is every match,
            // not just this page.
            return new PagedList<T>(items, pageIndex, pageSize, query.Count());
        }

        public T Insert<T>(T entity, bool save = true) where T : class
        {
            // Add marks the entity and every new object reachable from it as Added, so a new
            // related operator or device is inserted with it; save false leaves the writing to a
            // later SaveChanges.
            Set<T>().Add(entity);
            if (save)
            {
                SaveChanges();
            }
            return entity;
        }

        /// <summary>
        /// 更新记录；传入未跟踪的实体时，把它的值写入按主键找到的记录
        /// </summary>
        public T Update<T>(T entity, bool save = true) where T : class
        {
            // A tracked entity already carries its changes; only a detached one, such as one built
            // from request data, needs copying onto the stored row.
            if (Entry(entity).State == EntityState.Detached)
            {
                var keys = ((IObjectContextAdapter)this).ObjectContext.CreateObjectSet<T>().EntitySet.ElementType.KeyMembers;
                // Reads the key properties by reflection in the order EF lists the key members,
                // the order Find expects; if no row has the key, stored is null and Entry throws.
                T stored = Find<T>(keys.Select(k => typeof(T).GetProperty(k.Name).GetValue(entity)).ToArray());
                // SetValues copies scalar properties only, so references with no foreign-key
                // property, such as a work order's people, keep their stored links.
                Entry(stored).CurrentValues.SetValues(entity);
                // Callers must use the returned tracked instance; the argument itself stays
                // detached.
                entity = stored;
            }
            if (save)
            {
                SaveChanges();
            }
            return entity;
        }

        public void Delete<T>(T entity, bool save = true) where T : class
        {
            // Remove needs an entity this context tracks, such as one it loaded itself; a detached
            // one makes EF throw.
            Set<T>().Remove(entity);
            if (save)
            {
                SaveChanges();
            }
        }
    }
}

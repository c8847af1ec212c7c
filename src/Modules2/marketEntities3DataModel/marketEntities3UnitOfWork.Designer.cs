namespace Market_Customers.Modules2.marketEntities3DataModel{
    using DevExpress.Mvvm.DataAnnotations;
    using System;
    using DevExpress.Mvvm.POCO;
    using DevExpress.MVVM.Demos.Common.DataModel;
    using DevExpress.MVVM.Demos.Common.DataModel.EntityFramework;
    using System.Data.Entity;
    public class marketEntities3UnitOfWork : DbUnitOfWork<marketEntities3>, ImarketEntities3UnitOfWork {
        public marketEntities3UnitOfWork(Func<marketEntities3> contextFactory) : base(contextFactory) { }
        IRepository<customer,long> ImarketEntities3UnitOfWork.customers { get { return GetRepository<customer, long>(x => x.Set<customer>(), x => x.ID); } }
        IRepository<group,long> ImarketEntities3UnitOfWork.groups { get { return GetRepository<group, long>(x => x.Set<group>(), x => x.ID); } }
        IRepository<transaction,long> ImarketEntities3UnitOfWork.transactions { get { return GetRepository<transaction, long>(x => x.Set<transaction>(), x => x.ID); } }
        IRepository<currency,long> ImarketEntities3UnitOfWork.currencies { get { return GetRepository<currency, long>(x => x.Set<currency>(), x => x.ID); } }
        IReadOnlyRepository<cus_curr> ImarketEntities3UnitOfWork.cus_curr { get { return GetReadOnlyRepository(x => x.Set<cus_curr>()); } }
    }
}

namespace Market_Customers.Modules2.marketEntities3DataModel {
    public partial class customer {
    }
    public partial class group  {
    }
    public partial class transaction  {
    }
    public partial class currency  {
    }
    public partial class cus_curr
    {
    }
}

namespace Market_Customers.Modules2.marketEntities3DataModel {
    using DevExpress.MVVM.Demos.Common.DataModel;
    using DevExpress.MVVM.Demos.Common.DataModel.EntityFramework;
    public static class UnitOfWorkSource {
        public static IUnitOfWorkFactory<ImarketEntities3UnitOfWork> GetUnitOfWorkFactory() {
            return new DbUnitOfWorkFactory<ImarketEntities3UnitOfWork>(() => new marketEntities3UnitOfWork(() => new marketEntities3()));
        }
    }
}

namespace Market_Customers.Modules2.marketEntities3DataModel {
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;

    public interface ImarketEntities3UnitOfWork : DevExpress.MVVM.Demos.Common.DataModel.IUnitOfWork {
        DevExpress.MVVM.Demos.Common.DataModel.IRepository<Market_Customers.Modules2.marketEntities3DataModel.customer,long> customers { get; }
        DevExpress.MVVM.Demos.Common.DataModel.IRepository<Market_Customers.Modules2.marketEntities3DataModel.group,long> groups { get; }
        DevExpress.MVVM.Demos.Common.DataModel.IRepository<Market_Customers.Modules2.marketEntities3DataModel.transaction,long> transactions { get; }
        DevExpress.MVVM.Demos.Common.DataModel.IRepository<Market_Customers.Modules2.marketEntities3DataModel.currency,long> currencies { get; }
        DevExpress.MVVM.Demos.Common.DataModel.IReadOnlyRepository<Market_Customers.Modules2.marketEntities3DataModel.cus_curr> cus_curr { get; }
    }
}
